using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Xunit;

// One window at a time: Mono's Windows Forms is not safe to drive from two test threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsFormsApplication1.Tests
{
    /// <summary>
    /// A socat pty pair as the serial line: the program opens ProgramSide, the test plays the
    /// device on Device.
    /// </summary>
    public class SerialLine : IDisposable
    {
        private readonly Process _socat;
        public readonly string ProgramSide;
        public readonly SerialPort Device;

        public SerialLine()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            ProgramSide = Path.Combine(folder, "program");
            string deviceSide = Path.Combine(folder, "device");
            _socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={ProgramSide} pty,raw,echo=0,link={deviceSide}") { UseShellExecute = false });
            for (int i = 0; i < 100 && !(File.Exists(ProgramSide) && File.Exists(deviceSide)); i++)
                Thread.Sleep(50);
            Device = Open(deviceSide);
        }

        public static SerialPort Open(string path)
        {
            SerialPort port = new SerialPort(path, 9600, Parity.None, 8, StopBits.One) { ReadTimeout = 2000 };
            port.Open();
            return port;
        }

        /// <summary>The frame with its Modbus CRC appended, low byte first.</summary>
        public static byte[] Frame(params byte[] body)
        {
            return body.Concat(CRC16.ComputeChecksum(body)).ToArray();
        }

        public static byte[] ReadExactly(SerialPort port, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0; read < count;)
                read += port.Read(buffer, read, count - read);
            return buffer;
        }

        public void Dispose()
        {
            Device.Close();
            _socat.Kill();
        }
    }
}
