using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;

namespace WindowsFormsApplication1
{
    public class MainController : IMainInterface
    {
        private IFormView _formView;
        private byte[] result = new byte[8];

        /// <summary>
        /// Registers this controller with the view right away, so the view can call it as soon as
        /// construction finishes.
        /// </summary>
        public MainController(IFormView formView)
        {
            _formView = formView;  
            _formView.SetController(this);
        }

        /// <summary>
        /// Parses one measurement frame. It returns 29 bytes: 28 values taken from fixed frame
        /// offsets, then a status byte that is 1 when the CRC matched and 0 when it did not.
        /// From byte 20 up to 32, only the even-indexed bytes are taken, so 19, 21, ... 33 are
        /// skipped. 34 and 35 are both taken, then only 38, 40 and 42, leaving out 36, 37, 39 and
        /// 41.
        /// </summary>
        public byte[] ReivedData_Modbus(SerialPort port)
        {
            List<byte> buffer = new List<byte>();
            int dataLength = 45;
            byte[] receivedData = new byte[80];
            byte status = 0x00;
            byte[] data = new byte[29];
            CommandSender commandSender = new CommandSender();

            // The read waits for the whole 45-byte frame, which may arrive in pieces, and leaves
            // any bytes after it pending. Bytes that have not arrived when the port's ReadTimeout
            // passes stay zero, and the frame is still parsed.
            ReadFrame(port, receivedData, dataLength);

            buffer.Add(receivedData[0]);
            buffer.Add(receivedData[1]);
            buffer.Add(receivedData[2]);
            buffer.Add(receivedData[3]);
            buffer.Add(receivedData[4]);
            buffer.Add(receivedData[5]);
            buffer.Add(receivedData[6]);
            buffer.Add(receivedData[7]);
            buffer.Add(receivedData[8]);
            buffer.Add(receivedData[9]);
            buffer.Add(receivedData[10]);
            buffer.Add(receivedData[11]);
            buffer.Add(receivedData[12]);
            buffer.Add(receivedData[13]);
            buffer.Add(receivedData[14]);
            buffer.Add(receivedData[15]);
            buffer.Add(receivedData[16]);
            buffer.Add(receivedData[17]);
            buffer.Add(receivedData[18]);
            buffer.Add(receivedData[19]);
            buffer.Add(receivedData[20]);
            buffer.Add(receivedData[21]);
            buffer.Add(receivedData[22]);
            buffer.Add(receivedData[23]);
            buffer.Add(receivedData[24]);
            buffer.Add(receivedData[25]);
            buffer.Add(receivedData[26]);
            buffer.Add(receivedData[27]);
            buffer.Add(receivedData[28]);
            buffer.Add(receivedData[29]);
            buffer.Add(receivedData[30]);
            buffer.Add(receivedData[31]);
            buffer.Add(receivedData[32]);
            buffer.Add(receivedData[33]);
            buffer.Add(receivedData[34]);
            buffer.Add(receivedData[35]);
            buffer.Add(receivedData[36]);
            buffer.Add(receivedData[37]);
            buffer.Add(receivedData[38]);
            buffer.Add(receivedData[39]);
            buffer.Add(receivedData[40]);
            buffer.Add(receivedData[41]);
            buffer.Add(receivedData[42]);

            // The CRC covers bytes 0 through 42, and the two bytes after them (43 and 44) hold the
            // expected checksum, so the frame is 45 bytes long. CheckSum[0] is compared with the
            // first CRC byte sent and CheckSum[1] with the second.
            commandSender.CheckSum = CRC16.ComputeChecksum(buffer.ToArray());//mb

            // Both branches copy the same bytes. Only data[28] tells the caller whether the CRC
            // matched (1) or not (0), so callers must check that flag before trusting the values.
            if (commandSender.CheckSum[0] == receivedData[43] && commandSender.CheckSum[1] == receivedData[44])
            {
                status = 0x01;
                // Bytes 0 to 2 are not returned. They still count in the CRC, and the payload
                // begins at byte 3.
                data[0] = receivedData[3]; //temp
                data[1] = receivedData[4]; //tempUnit
                data[2] = receivedData[5]; //pressure
                data[3] = receivedData[6]; //pressureUnit
                data[4] = receivedData[7]; //flow
                data[5] = receivedData[8]; // mass flow
                data[6] = receivedData[9]; // flowUnit
                data[7] = receivedData[10]; // conductivity
                data[8] = receivedData[11]; // conductivityUnit
                data[9] = receivedData[12]; //salinity
                data[10] = receivedData[13]; //salinityUnit
                data[11] = receivedData[14]; //ph
                data[12] = receivedData[15]; //dissolvedGas
                data[13] = receivedData[16]; // dissolvedCO2
                data[14] = receivedData[17]; // sdcCounter
                data[15] = receivedData[18]; // dissolved O2
                data[16] = receivedData[20]; //tempCo
                data[17] = receivedData[22]; // tankLevel
                data[18] = receivedData[24]; // heatExchangerLevel
                data[19] = receivedData[26]; // presisure rise1
                data[20] = receivedData[28]; // argonAddValue
                data[21] = receivedData[30]; //oxigenAddValue
                data[22] = receivedData[32]; // sdc addval
                data[23] = receivedData[34]; // fan cond ml
                data[24] = receivedData[35]; //fan cond lt
                data[25] = receivedData[38]; // dissolved gasAdd
                data[26] = receivedData[40]; // co2 add value
                data[27] = receivedData[42]; // o2 add value

                // The validity flag always sits in the last slot, index 28, after the 28 values.
                data[28] = status;

                return data;
            }
            else
            {
                status = 0x00;
                data[0] = receivedData[3]; //temp
                data[1] = receivedData[4]; //tempUnit
                data[2] = receivedData[5]; //pressure
                data[3] = receivedData[6]; //pressureUnit
                data[4] = receivedData[7]; //flow
                data[5] = receivedData[8]; // mass flow
                data[6] = receivedData[9]; // flowUnit
                data[7] = receivedData[10]; // conductivity
                data[8] = receivedData[11]; // conductivityUnit
                data[9] = receivedData[12]; //salinity
                data[10] = receivedData[13]; //salinityUnit
                data[11] = receivedData[14]; //ph
                data[12] = receivedData[15]; //dissolvedGas
                data[13] = receivedData[16]; // dissolvedCO2
                data[14] = receivedData[17]; // sdcCounter
                data[15] = receivedData[18]; // dissolved O2
                data[16] = receivedData[20]; //tempCo
                data[17] = receivedData[22]; // tankLevel
                data[18] = receivedData[24]; // heatExchangerLevel
                data[19] = receivedData[26]; // presisure rise1
                data[20] = receivedData[28]; // argonAddValue
                data[21] = receivedData[30]; //oxigenAddValue
                data[22] = receivedData[32]; // sdc addval
                data[23] = receivedData[34]; // fan cond ml
                data[24] = receivedData[35]; //fan cond lt
                data[25] = receivedData[38]; // dissolved gasAdd
                data[26] = receivedData[40]; // co2 add value
                data[27] = receivedData[42]; // o2 add value
                data[28] = status;
                return data;
            }
        }
        /// <summary>
        /// Parses a shorter frame of 21 bytes: 19 bytes covered by the CRC, then the CRC at bytes
        /// 19 and 20. It returns bytes 3 to 18 in order, followed by the status byte at index 16.
        /// </summary>
        public byte[] ReivedData_Modbus1(SerialPort port)
        {
            List<byte> buffer = new List<byte>();
            int dataLength = 21;
            byte[] receivedData = new byte[80];
            byte status = 0x00;
            byte[] data = new byte[17];
            CommandSender commandSender = new CommandSender();

            // Like the longer frame, this read waits for all 21 bytes. A frame cut short by the
            // ReadTimeout leaves zeros in the array and fails the CRC, but still yields data with
            // status 0.
            ReadFrame(port, receivedData, dataLength);

            buffer.Add(receivedData[0]);
            buffer.Add(receivedData[1]);
            buffer.Add(receivedData[2]);
            buffer.Add(receivedData[3]);
            buffer.Add(receivedData[4]);
            buffer.Add(receivedData[5]);
            buffer.Add(receivedData[6]);
            buffer.Add(receivedData[7]);
            buffer.Add(receivedData[8]);
            buffer.Add(receivedData[9]);
            buffer.Add(receivedData[10]);
            buffer.Add(receivedData[11]);
            buffer.Add(receivedData[12]);
            buffer.Add(receivedData[13]);
            buffer.Add(receivedData[14]);
            buffer.Add(receivedData[15]);
            buffer.Add(receivedData[16]);
            buffer.Add(receivedData[17]);
            buffer.Add(receivedData[18]);

            commandSender.CheckSum = CRC16.ComputeChecksum(buffer.ToArray());

            // Only the status byte differs between the branches. The values are returned even when
            // the CRC check fails.
            if (commandSender.CheckSum[0] == receivedData[19] && commandSender.CheckSum[1] == receivedData[20])
            {
                status = 0x01;
                data[0] = receivedData[3]; //Massflowco2
                data[1] = receivedData[4]; //massflowO2
                data[2] = receivedData[5]; //DissolvedCO2
                data[3] = receivedData[6]; //massflowAr
                data[4] = receivedData[7]; //tempHE
                data[5] = receivedData[8]; //TempSonic
                data[6] = receivedData[9]; //PRbefore
                data[7] = receivedData[10]; //PRafter
                data[8] = receivedData[11]; // flow
                data[9] = receivedData[12]; // dissolved O2 
                data[10] = receivedData[13]; // dissolved gas
                data[11] = receivedData[14]; // salinity
                data[12] = receivedData[15]; // conductivity
                data[13] = receivedData[16]; // PH
                data[14] = receivedData[17]; // TempBath
                data[15] = receivedData[18]; // Temp O2
                data[16] = status;

                return data;
            }
            else
            {
                status = 0x00;
                data[0] = receivedData[3]; //Massflowco2
                data[1] = receivedData[4]; //massflowO2
                data[2] = receivedData[5]; //DissolvedCO2
                data[3] = receivedData[6]; //massflowAr
                data[4] = receivedData[7]; //tempHE
                data[5] = receivedData[8]; //TempSonic
                data[6] = receivedData[9]; //PRbefore
                data[7] = receivedData[10]; //PRafter
                data[8] = receivedData[11]; // flow
                data[9] = receivedData[12]; // dissolved O2 
                data[10] = receivedData[13]; // dissolved gas
                data[11] = receivedData[14]; // salinity
                data[12] = receivedData[15]; // conductivity
                data[13] = receivedData[16]; // PH
                data[14] = receivedData[17]; // TempBath
                data[15] = receivedData[18]; // Temp O2
                data[16] = status;

                return data;
            }
        }
        /// <summary>
        /// Reads whatever is pending into a local buffer and discards it. This only empties the
        /// port's receive buffer.
        /// </summary>
        public void ReivedData_Modbus2(SerialPort port)
        {
            int dataLength = port.BytesToRead;
            byte[] receivedData = new byte[100];

            port.Read(receivedData, 0, dataLength);
        }

        /// <summary>
        /// Same 21-byte layout, CRC position and read as ReivedData_Modbus1. The per-slot meanings
        /// follow the comments here, which order the fields differently from the other 21-byte
        /// frame.
        /// </summary>
        public byte[] ReivedData_Analog(SerialPort port)
        {
            List<byte> buffer = new List<byte>();
            int dataLength = 21;
            byte[] receivedData = new byte[30];
            byte status = 0x00;
            byte[] data = new byte[17];
            CommandSender commandSender = new CommandSender();

            ReadFrame(port, receivedData, dataLength);

            buffer.Add(receivedData[0]);
            buffer.Add(receivedData[1]);
            buffer.Add(receivedData[2]);
            buffer.Add(receivedData[3]);
            buffer.Add(receivedData[4]);
            buffer.Add(receivedData[5]);
            buffer.Add(receivedData[6]);
            buffer.Add(receivedData[7]);
            buffer.Add(receivedData[8]);
            buffer.Add(receivedData[9]);
            buffer.Add(receivedData[10]);
            buffer.Add(receivedData[11]);
            buffer.Add(receivedData[12]);
            buffer.Add(receivedData[13]);
            buffer.Add(receivedData[14]);
            buffer.Add(receivedData[15]);
            buffer.Add(receivedData[16]);
            buffer.Add(receivedData[17]);
            buffer.Add(receivedData[18]);

            commandSender.CheckSum = CRC16.ComputeChecksum(buffer.ToArray());

            if (commandSender.CheckSum[0] == receivedData[19] && commandSender.CheckSum[1] == receivedData[20])
            {
                status = 0x01;
                data[0] = receivedData[3]; //massflowCO2
                data[1] = receivedData[4]; //massflowO2
                data[2] = receivedData[5]; //massFlowAR
                data[3] = receivedData[6]; //tempHE
                data[4] = receivedData[7]; //tempSonic
                data[5] = receivedData[8]; //beforePresisureRise
                data[6] = receivedData[9]; //afterPresureRise
                data[7] = receivedData[10]; // flow
                data[8] = receivedData[11]; // tempBath
                data[9] = receivedData[12]; // tempOxygen 
                data[10] = receivedData[13]; // dissolvedCO2
                data[11] = receivedData[14]; //dissolvedO2
                data[12] = receivedData[15]; // dissolvedGas
                data[13] = receivedData[16]; // salinity
                data[14] = receivedData[17]; // ph
                data[15] = receivedData[18]; // conductivity
                data[16] = status;

                return data;
            }
            else
            {
                status = 0x00;
                data[0] = receivedData[3]; //massflowCO2
                data[1] = receivedData[4]; //massflowO2
                data[2] = receivedData[5]; //massFlowAR
                data[3] = receivedData[6]; //tempHE
                data[4] = receivedData[7]; //tempSonic
                data[5] = receivedData[8]; //beforePresisureRise
                data[6] = receivedData[9]; //afterPresureRise
                data[7] = receivedData[10]; // flow
                data[8] = receivedData[11]; // tempBath
                data[9] = receivedData[12]; // tempOxygen 
                data[10] = receivedData[13]; // dissolvedCO2
                data[11] = receivedData[14]; //dissolvedO2
                data[12] = receivedData[15]; // dissolvedGas
                data[13] = receivedData[16]; // salinity
                data[14] = receivedData[17]; // ph
                data[15] = receivedData[18]; // conductivity
                data[16] = status;

                return data;
            }
        }

        /// <summary>
        /// Checks a write acknowledgement of exactly 8 bytes: six bytes covered by the CRC, then
        /// the CRC at bytes 6 and 7. It returns true only when the CRC matches and byte 1 is 0x10.
        /// </summary>
        public bool ReivedData_Func16(SerialPort port)
        {
            List<byte> buffer = new List<byte>();
            byte[] receivedData = new byte[50];
            CommandSender commandSender = new CommandSender();

            // The read waits for all 8 bytes. Any that have not arrived when the ReadTimeout
            // passes stay zero, so the CRC test then returns false.
            ReadFrame(port, receivedData, 8);

            buffer.Add(receivedData[0]);
            buffer.Add(receivedData[1]);
            buffer.Add(receivedData[2]);
            buffer.Add(receivedData[3]);
            buffer.Add(receivedData[4]);
            buffer.Add(receivedData[5]);

            commandSender.CheckSum = CRC16.ComputeChecksum(buffer.ToArray());

            if (commandSender.CheckSum[0] == receivedData[6] && commandSender.CheckSum[1] == receivedData[7])
            {
                // 0x10 is the Modbus function code for writing multiple registers. An exception
                // reply sets the high bit of that byte, so it is rejected here.
                if (receivedData[1] == 0x10)
                    return true;
                else
                    return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Always sends exactly the first 8 bytes. Data must be at least that long or Write throws,
        /// and any bytes beyond 8 are not sent.
        /// </summary>
        public void SendData(SerialPort port, byte[] data)
        {
            port.Write(data, 0, 8);
        }

        /// <summary>
        /// Sends a fixed 41-byte frame. The caller has to supply at least 41 bytes, already
        /// including the CRC.
        /// </summary>
        public void Write_Multi(SerialPort port, byte[] data)// i=41
        {
            port.Write(data, 0, 41);
        }
        /// <summary>
        /// Sends a fixed 25-byte frame, the same length as Write_Type.
        /// </summary>
        public void Write_Multi1(SerialPort port, byte[] data)// i=25
        {
            port.Write(data, 0, 25);
        }

        /// <summary>
        /// Sends a fixed 17-byte configuration frame. Shorter arrays make Write throw.
        /// </summary>
        public void Write_Config(SerialPort port, byte[] data) //i = 17
        {
            port.Write(data,0,17);
        }
        public void Write_Type(SerialPort port, byte[] data) //i = 25
        {
            port.Write(data, 0, 25);
        }

        /// <summary>
        /// Reads until the frame's length in bytes has arrived, however many pieces it comes in,
        /// or until the port's ReadTimeout passes; the bytes not read then stay as they were.
        /// </summary>
        private void ReadFrame(SerialPort port, byte[] receivedData, int length)
        {
            try
            {
                for (int read = 0; read < length; )
                    read += port.Read(receivedData, read, length - read);
            }
            catch (TimeoutException)
            {
            }
        }

        /// <summary>
        /// Compares the two arrays element by element rather than by reference.
        /// </summary>
        private bool ByteArrayCompare(byte[] a1, byte[] a2)
        {
            return StructuralComparisons.StructuralEqualityComparer.Equals(a1, a2);
        }
    }
}
