/*
 * Drives a Modbus RTU device over a serial port from a Windows Forms window. The open button
 * creates the port that every other button uses. Read buttons go through Leer and write buttons
 * through Escribir; both frame the request in Enviar and leave writing the frame and parsing the
 * reply to the controller method passed in. _commandSender holds the fields of the last request
 * sent and the last data of each read kind. _controller must be set before any read or write
 * button is clicked, since each handler takes a delegate from it first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Ventana principal: abre el puerto serie y pasa cada acción del usuario al controlador.
    /// </summary>
    public partial class Form1 : Form, IFormView
    {
        /// <summary>
        /// Leer pairs names with values by index, so each array's length (28, 16, 16) must equal
        /// the count of values its controller parser returns before the CRC flag.
        /// </summary>
        private static readonly string[] NombresModbus = { "temp", "tempUnit", "pressure", "pressureUnit", "flow", "mass flow", "flowUnit", "conductivity", "conductivityUnit", "salinity", "salinityUnit", "ph", "dissolvedGas", "dissolvedCO2", "sdcCounter", "dissolved O2", "tempCo", "tankLevel", "heatExchangerLevel", "presisure rise1", "argonAddValue", "oxigenAddValue", "sdc addval", "fan cond ml", "fan cond lt", "dissolved gasAdd", "co2 add value", "o2 add value" };
        private static readonly string[] NombresModbus1 = { "Massflowco2", "massflowO2", "DissolvedCO2", "massflowAr", "tempHE", "TempSonic", "PRbefore", "PRafter", "flow", "dissolved O2", "dissolved gas", "salinity", "conductivity", "PH", "TempBath", "Temp O2" };
        private static readonly string[] NombresAnalog = { "massflowCO2", "massflowO2", "massFlowAR", "tempHE", "tempSonic", "beforePresisureRise", "afterPresureRise", "flow", "tempBath", "tempOxygen", "dissolvedCO2", "dissolvedO2", "dissolvedGas", "salinity", "ph", "conductivity" };

        private MainController _controller;
        private SerialPort _port;
        /// <summary>
        /// A failed read leaves its stored data here unchanged.
        /// </summary>
        private CommandSender _commandSender = new CommandSender();

        public Form1()
        {
            InitializeComponent();
            // The list is filled once, at construction; any other port can still be typed, since
            // the open button uses cmbPuerto.Text.
            cmbPuerto.Items.AddRange(SerialPort.GetPortNames());
        }

        public void SetController(MainController mainController)
        {
            _controller = mainController;
        }

        /// <summary>
        /// Toggles: an open port is closed, otherwise a new port is made from the box text and
        /// opened.
        /// </summary>
        private void btnAbrir_Click(object sender, EventArgs e)
        {
            if (_port != null && _port.IsOpen)
            {
                _port.Close();
                btnAbrir.Text = "Abrir";
                Mostrar("Puerto cerrado");
                return;
            }
            try
            {
                // If Open throws, _port still holds this unopened port, so Enviar reports the port
                // closed.
                _port = new SerialPort(cmbPuerto.Text, 9600, Parity.None, 8, StopBits.One);
                // A read on this port that gets nothing for a second throws TimeoutException.
                _port.ReadTimeout = 1000;
                _port.Open();
                btnAbrir.Text = "Cerrar";
                Mostrar("Puerto abierto: " + _port.PortName);
            }
            catch (Exception ex)
            {
                Mostrar("No se pudo abrir el puerto: " + ex.Message);
            }
        }

        private void btnLeer_Click(object sender, EventArgs e)
        {
            // Function 3, 20 registers from register 0; ?? keeps the previous data when no reply
            // came.
            _commandSender.Data_Modbus = Leer(3, 0, 20, _controller.ReivedData_Modbus, NombresModbus) ?? _commandSender.Data_Modbus;
        }

        private void btnLeer256_Click(object sender, EventArgs e)
        {
            _commandSender.Data_ModbusAddr256 = Leer(3, 256, 8, _controller.ReivedData_Modbus1, NombresModbus1) ?? _commandSender.Data_ModbusAddr256;
        }

        private void btnAnalogicos_Click(object sender, EventArgs e)
        {
            _commandSender.Data_Analog = Leer(4, 0, 8, _controller.ReivedData_Analog, NombresAnalog) ?? _commandSender.Data_Analog;
        }

        private void btnRelays_Click(object sender, EventArgs e)
        {
            // 16 registers make a 41-byte frame: slave, function, 5 header bytes, 32 value bytes
            // and 2 CRC bytes. That is the fixed length Write_Multi puts on the line, so the count
            // must change together with it.
            Escribir(16, _controller.Write_Multi);
        }

        private void btnConfig_Click(object sender, EventArgs e)
        {
            // 4 registers give a 17-byte frame; 8 give 25 for Write_Multi1 and Write_Type.
            Escribir(4, _controller.Write_Config);
        }

        private void btnMulti_Click(object sender, EventArgs e)
        {
            Escribir(8, _controller.Write_Multi1);
        }

        private void btnTipo_Click(object sender, EventArgs e)
        {
            Escribir(8, _controller.Write_Type);
        }

        /// <summary>
        /// Pide los registros y muestra un valor por línea, con el resultado del CRC al final.
        /// Devuelve null si no hubo respuesta.
        /// </summary>
        private byte[] Leer(byte function, int registro, int cantidad, Func<SerialPort, byte[]> leer, string[] nombres)
        {
            // Register and count go big-endian, high byte first; register 256 and count 8 give 01
            // 00 00 08.
            byte[] peticion = { (byte)(registro >> 8), (byte)registro, (byte)(cantidad >> 8), (byte)cantidad };
            if (!Enviar(function, peticion, _controller.SendData))
                return null;
            // The parser returns the chosen values followed by a flag that is 1 when the reply's
            // CRC checked out.
            byte[] datos = leer(_port);
            StringBuilder texto = new StringBuilder();
            for (int i = 0; i < nombres.Length; i++)
                texto.AppendLine(nombres[i] + ": " + datos[i]);
            // The flag sits right after the last named value, at index nombres.Length.
            texto.Append(datos[nombres.Length] == 1 ? "CRC correcto" : "CRC incorrecto");
            Mostrar(texto.ToString());
            return datos;
        }

        /// <summary>
        /// Escribe con la función 16 los valores de la caja a partir del registro elegido; los que
        /// faltan van como 0.
        /// </summary>
        private void Escribir(int cantidad, Action<SerialPort, byte[]> escribir)
        {
            // Empty entries are dropped: "7,,8" is two values, and an empty box sends all zeros.
            string[] valores = txtValores.Text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (valores.Length > cantidad)
            {
                Mostrar("Demasiados valores: caben " + cantidad);
                return;
            }
            int registro = (int)numRegistro.Value;
            // Header: start register, register count, then byte count. For register 0, count 4 and
            // "7,8,9", the data is 00 00 00 04 08 00 07 00 08 00 09 00 00.
            List<byte> sendData = new List<byte> { (byte)(registro >> 8), (byte)registro, (byte)(cantidad >> 8), (byte)cantidad, (byte)(2 * cantidad) };
            for (int i = 0; i < cantidad; i++)
            {
                ushort valor = 0;
                // Spaces are trimmed. A value that is not a number or is outside 0 to 65535 stops
                // the write before anything is sent. Slots past the typed values keep valor at 0.
                if (i < valores.Length && !ushort.TryParse(valores[i].Trim(), out valor))
                {
                    Mostrar("Valor no válido (0 a 65535): " + valores[i]);
                    return;
                }
                sendData.Add((byte)(valor >> 8));
                sendData.Add((byte)valor);
            }
            // The acknowledgement is read only when a reply has begun.
            if (Enviar(0x10, sendData.ToArray(), escribir))
                Mostrar(_controller.ReivedData_Func16(_port) ? "Escritura aceptada" : "Escritura rechazada");
        }

        /// <summary>
        /// Vacía la entrada, envía esclavo, función, datos y CRC, y espera como mucho un segundo a
        /// que empiece la respuesta; el controlador la lee entera. Devuelve false, con un mensaje, si no llegó nada.
        /// </summary>
        private bool Enviar(byte function, byte[] sendData, Action<SerialPort, byte[]> escribir)
        {
            if (_port == null || !_port.IsOpen)
            {
                Mostrar("El puerto está cerrado");
                return false;
            }
            // Mono, a diferencia de .NET, espera el ReadTimeout al leer 0 bytes.
            if (_port.BytesToRead > 0)
                _controller.ReivedData_Modbus2(_port);
            _commandSender.SlaveAddress = (byte)numEsclavo.Value;
            _commandSender.Function = function;
            _commandSender.SendData = sendData;
            // The CRC covers slave, function and data, and goes on low byte first; 01 03 00 00 00
            // 0A gets C5 CD.
            List<byte> trama = new List<byte> { _commandSender.SlaveAddress, _commandSender.Function };
            trama.AddRange(_commandSender.SendData);
            _commandSender.CheckSum = CRC16.ComputeChecksum(trama.ToArray());
            trama.AddRange(_commandSender.CheckSum);
            escribir(_port, trama.ToArray());

            // Polls every 10 ms for the first byte only; reading the rest of the reply is left to
            // the controller.
            Stopwatch espera = Stopwatch.StartNew();
            while (_port.BytesToRead == 0 && espera.ElapsedMilliseconds < 1000)
                Thread.Sleep(10);
            if (_port.BytesToRead > 0)
                return true;
            Mostrar("Sin respuesta del equipo");
            return false;
        }

        private void Mostrar(string texto)
        {
            // Replaces the text, so each action shows only its own result.
            txtResultado.Text = texto;
        }
    }
}
