using System;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Entry point. [STAThread] is required by Windows Forms, which needs a single-threaded
    /// apartment for the UI thread.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Punto de entrada principal para la aplicación.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The form is created before the controller because MainController takes the form in
            // its constructor; Application.Run then shows that same instance, so the controller is
            // wired before the message loop starts.
            Form1 _form = new Form1();
            MainController _controller = new MainController(_form);
            Application.Run(_form);
        }
    }
    /// <summary>
    /// Este punto, es la programación del protocolo Modbus RTU 4.0, la capa 
    /// de comunicación con VRM del PH
    /// </summary>
    public class CommandSender
    {
        /// <summary>
        /// Holds the parts of one Modbus RTU command: slave address and function code in single
        /// bytes, payload and checksum as arrays.
        /// </summary>
        private byte _slave;
        private byte _function;
        private byte[] _sendData;
        /// <summary>
        /// Every array field starts null until assigned, so callers must check before reading its
        /// length.
        /// </summary>
        private byte[] _checksum;
        private byte[] _data_Analog;
        private byte[] _data_Modbus;
        /// <summary>
        /// Kept apart from Data_Modbus so replies from the two addresses do not overwrite each
        /// other.
        /// </summary>
        private byte[] _data_ModbusAddr256;

        /// <summary>
        /// Dirección esclavo
        /// </summary>
        public byte SlaveAddress { get => _slave; set => _slave = value; }

        /// <summary>
        /// Función del comando modbus
        /// </summary>
        public byte Function { get => _function; set => _function = value; }

        /// <summary>
        /// Byte de envio
        /// </summary>
        public byte[] SendData { get => _sendData; set => _sendData = value; }

        /// <summary>
        /// Checksum
        /// </summary>
        public byte[] CheckSum { get => _checksum; set => _checksum = value; }
        /// <summary>
        /// Valores analogicos
        /// </summary>
        public byte[] Data_Analog { get => _data_Analog; set => _data_Analog = value; }
        /// <summary>
        /// Obtiene los datos enviado por Modbus 1
        /// </summary>
        public byte[] Data_Modbus { get => _data_Modbus; set => _data_Modbus = value; }

        /// <summary>
        /// Obtiene los datos enviado por Modbus Addr0(256)
        /// </summary>
        public byte[] Data_ModbusAddr256 { get => _data_ModbusAddr256; set => _data_ModbusAddr256 = value; }
    }
}
