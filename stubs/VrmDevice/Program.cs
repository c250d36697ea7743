// Stand-in for the VRM pH unit: a Modbus RTU slave on a serial port, so that the program can be
// started and used without the device. It holds 512 registers (register i starts at i) and
// answers functions 3, 4 and 16 with the project's own CRC16.
// Usage: mono VrmDevice.exe PORT [SLAVE]
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using WindowsFormsApplication1;

namespace VrmDevice
{
    internal static class Program
    {
        private static readonly ushort[] Registers = Enumerable.Range(0, 512).Select(i => (ushort)i).ToArray();

        private static void Main(string[] args)
        {
            byte slave = args.Length > 1 ? byte.Parse(args[1]) : (byte)1;
            SerialPort port = new SerialPort(args[0], 9600, Parity.None, 8, StopBits.One);
            port.Open();
            Console.WriteLine("VRM stand-in: slave " + slave + " on " + args[0]);
            byte[] buffer = new byte[256];
            while (true)
            {
                // A request ends with a silence on the line, as Modbus RTU frames do.
                List<byte> request = new List<byte>();
                request.AddRange(buffer.Take(port.Read(buffer, 0, buffer.Length)));
                for (Thread.Sleep(20); port.BytesToRead > 0; Thread.Sleep(20))
                    request.AddRange(buffer.Take(port.Read(buffer, 0, Math.Min(port.BytesToRead, buffer.Length))));
                byte[] reply = Answer(request.ToArray(), slave);
                if (reply != null)
                    port.Write(reply, 0, reply.Length);
            }
        }

        /// <summary>
        /// The reply to one request, or null for a bad CRC, another slave or another function.
        /// </summary>
        private static byte[] Answer(byte[] request, byte slave)
        {
            int length = request.Length;
            if (length < 8 || request[0] != slave || !CRC16.ComputeChecksum(request.Take(length - 2).ToArray()).SequenceEqual(request.Skip(length - 2)))
                return null;
            byte function = request[1];
            int first = request[2] << 8 | request[3];
            int count = request[4] << 8 | request[5];
            if (function != 3 && function != 4 && function != 16)
                return null;
            List<byte> reply = new List<byte> { slave, function };
            if (first + count > Registers.Length)
                reply = new List<byte> { slave, (byte)(function | 0x80), 2 };
            else if (function == 16)
            {
                for (int i = 0; i < count; i++)
                    Registers[first + i] = (ushort)(request[7 + 2 * i] << 8 | request[8 + 2 * i]);
                reply.AddRange(request.Skip(2).Take(4));
            }
            else
            {
                reply.Add((byte)(2 * count));
                foreach (ushort value in Registers.Skip(first).Take(count))
                    reply.AddRange(new[] { (byte)(value >> 8), (byte)value });
            }
            reply.AddRange(CRC16.ComputeChecksum(reply.ToArray()));
            return reply.ToArray();
        }
    }
}
