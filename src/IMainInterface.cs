using System.IO.Ports;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Serial operations for the Modbus link. Each takes the port as a parameter, so opening and
    /// closing the port stay with the caller.
    /// </summary>
    public interface IMainInterface
    {
        /// <summary>
        /// Puerto serie - Envia los bytes de datos
        /// </summary>
        void SendData(SerialPort port, byte[] data);
        /// <summary>
        /// Manda un comando para configurar microondas los primeros 5 Relays
        /// </summary>
        void Write_Multi(SerialPort port, byte[] data);
        /// <summary>
        /// Manadar el comando para configurar que el vrm
        /// envie la informacion modbus 
        /// </summary>
        void Write_Config(SerialPort port, byte[] data);
        /// <summary>
        /// Lee el puerto serie
        /// </summary>
        byte[] ReivedData_Modbus(SerialPort port);
        /// <summary>
        /// Obtiene el menssaje del func3 
        /// </summary>
        byte[] ReivedData_Modbus1(SerialPort port);
        /// <summary>
        /// Obtiene los datos Addr 255(0)
        /// </summary>
        void ReivedData_Modbus2(SerialPort port);
        /// <summary>
        /// Obtiene los datos enviados de la función 16
        /// </summary>
        bool ReivedData_Func16(SerialPort port);
    }
}
