/*
 * Tests MainController directly on a socat pty pair. The test writes the device's bytes on
 * SerialLine.Device, and the controller reads on its own port opened on ProgramSide. xUnit builds
 * a new instance per test, so each test gets a fresh port and controller, while the class fixture
 * shares one line among them. Deliver waits until sent bytes are pending before a parser runs.
 * DeliverInPieces makes a reply arrive in two parts.
 */
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using static WindowsFormsApplication1.Tests.SerialLine;

namespace WindowsFormsApplication1.Tests
{
    /// <summary>
    /// The rules the form's jobs rest on: the CRC, the frame parsing and the fixed write lengths.
    /// </summary>
    public class ControllerTests : IClassFixture<SerialLine>, System.IDisposable
    {
        private readonly SerialLine _line;
        private readonly SerialPort _port;
        private readonly MainController _controller = new MainController(new Form1());

        public ControllerTests(SerialLine line)
        {
            _line = line;
            _port = Open(line.ProgramSide);
        }

        public void Dispose()
        {
            // Closing frees ProgramSide for the next test's port.
            _port.Close();
        }

        /// <summary>The device sends the bytes; returns once all of them are pending.</summary>
        private void Deliver(byte[] bytes)
        {
            _line.Device.Write(bytes, 0, bytes.Length);
            Stopwatch wait = Stopwatch.StartNew();
            // Gives up after two seconds, so a lost byte fails the assertion instead of hanging.
            while (_port.BytesToRead < bytes.Length && wait.ElapsedMilliseconds < 2000)
                Thread.Sleep(10);
        }

        /// <summary>The device sends the first bytes now and the rest a moment later.</summary>
        private void DeliverInPieces(byte[] bytes, int first)
        {
            Deliver(bytes.Take(first).ToArray());
            // The rest is written 200 ms later on another thread, while the parser is already
            // reading the first part.
            Task.Run(() =>
            {
                Thread.Sleep(200);
                _line.Device.Write(bytes, first, bytes.Length - first);
            });
        }

        [Fact]
        public void Crc16MatchesThePublishedModbusExample()
        {
            // Slave 1, function 3, ten registers from 0: the CRC is C5 CD, low byte first.
            Assert.Equal(new byte[] { 0xC5, 0xCD }, CRC16.ComputeChecksum(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A }));
        }

        [Fact]
        public void ModbusFrameTakesTheCommentedOffsetsAndFlagsTheCrc()
        {
            // Each body byte equals its own offset, so every returned value shows where in the
            // 45-byte frame it was taken from.
            byte[] frame = Frame(Enumerable.Range(0, 43).Select(i => (byte)i).ToArray());
            int[] offsets = Enumerable.Range(3, 16).Concat(new[] { 20, 22, 24, 26, 28, 30, 32, 34, 35, 38, 40, 42 }).ToArray();

            Deliver(frame);
            Assert.Equal(offsets.Select(i => (byte)i).Concat(new byte[] { 1 }), _controller.ReivedData_Modbus(_port));

            // Byte 10 is flipped, so the CRC no longer matches and the flag at index 28 is 0.
            frame[10] ^= 0xFF;
            Deliver(frame);
            Assert.Equal(0, _controller.ReivedData_Modbus(_port)[28]);
        }

        [Theory]
        [InlineData("ReivedData_Modbus", 43)]
        [InlineData("ReivedData_Modbus1", 19)]
        [InlineData("ReivedData_Analog", 19)]
        public void FramesArrivingInPiecesAreReadOneWholeFrameAtATime(string method, int length)
        {
            byte[] frame = Frame(Enumerable.Range(0, length).Select(i => (byte)i).ToArray());

            // Two frames back to back, the first 10 bytes now; each call must take exactly one
            // frame, or the second call sees a broken one.
            DeliverInPieces(frame.Concat(frame).ToArray(), 10);

            for (int i = 0; i < 2; i++)
                Assert.Equal(1, ((byte[])typeof(MainController).GetMethod(method).Invoke(_controller, new object[] { _port })).Last());
        }

        [Fact]
        public void Func16AcceptsOnlyAGoodAcknowledgement()
        {
            // A good acknowledgement echoes slave 1, function 0x10, register 0 and count 4.
            Deliver(Frame(1, 0x10, 0, 0, 0, 4));
            Assert.True(_controller.ReivedData_Func16(_port));

            DeliverInPieces(Frame(1, 0x10, 0, 0, 0, 4), 3);
            Assert.True(_controller.ReivedData_Func16(_port));

            // Function 0x90 has the high bit set, which marks an exception reply.
            Deliver(Frame(1, 0x90, 0, 0, 0, 4));
            Assert.False(_controller.ReivedData_Func16(_port));

            byte[] badCrc = Frame(1, 0x10, 0, 0, 0, 4);
            // Byte 7 is the CRC's high byte.
            badCrc[7] ^= 0x01;
            Deliver(badCrc);
            Assert.False(_controller.ReivedData_Func16(_port));
        }

        [Theory]
        [InlineData("SendData", 8)]
        [InlineData("Write_Multi", 41)]
        [InlineData("Write_Config", 17)]
        [InlineData("Write_Multi1", 25)]
        [InlineData("Write_Type", 25)]
        public void EachWritePutsExactlyItsLengthOnTheLine(string method, int length)
        {
            // 60 distinct bytes, more than the longest write, so any byte sent past a method's
            // fixed length shows up.
            byte[] data = Enumerable.Range(1, 60).Select(i => (byte)i).ToArray();

            typeof(MainController).GetMethod(method).Invoke(_controller, new object[] { _port, data });

            Assert.Equal(data.Take(length), ReadExactly(_line.Device, length));
            // Waits for any late extra byte before checking that none is pending.
            Thread.Sleep(200);
            Assert.Equal(0, _line.Device.BytesToRead);
        }

        [Fact]
        public void Modbus2LeavesNothingPending()
        {
            // A leftover 7-byte reply, like the stale input Enviar clears before sending.
            Deliver(Frame(1, 3, 2, 0, 5));

            _controller.ReivedData_Modbus2(_port);

            Assert.Equal(0, _port.BytesToRead);
        }
    }
}
