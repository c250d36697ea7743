namespace WindowsFormsApplication1
{
    /// <summary>
    /// CRC-16 de Modbus RTU (polinomio reflejado 0xA001, valor inicial 0xFFFF)
    /// </summary>
    public static class CRC16
    {
        /// <summary>
        /// Calcula el CRC de los bytes dados; devuelve { byte bajo, byte alto }, el orden en que
        /// Modbus lo envía.
        /// </summary>
        public static byte[] ComputeChecksum(byte[] bytes)
        {
            ushort crc = 0xFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return new byte[] { (byte)crc, (byte)(crc >> 8) };
        }
    }
}
