/*
 * Drives Form1 through its buttons with a MainController attached, while a background task answers
 * as the device on the other end of a socat pair. The constructor opens the program side with the
 * open button, so each click in the tests sends on an open port. Answer first reads exactly the
 * expected request length and then writes the reply. The test can then check both the text shown
 * and the frame the form sent.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;
using static WindowsFormsApplication1.Tests.SerialLine;

namespace WindowsFormsApplication1.Tests
{
    /// <summary>
    /// The main window joined to its controller as Program.Main does, its buttons clicked while
    /// the test answers as the device.
    /// </summary>
    public class FormTests : IClassFixture<SerialLine>, System.IDisposable
    {
        private readonly SerialLine _line;
        private readonly Form1 _form = new Form1();

        public FormTests(SerialLine line)
        {
            _line = line;
            // Created only for its effect on the form; the reference is not kept.
            new MainController(_form);
            // PerformClick raises Click only on a button that can be selected, which needs the
            // form shown.
            _form.Show();
            _form.Controls["cmbPuerto"].Text = line.ProgramSide;
            Click("btnAbrir");
        }

        public void Dispose()
        {
            // Disposing the form also disposes its port, so the next test can open ProgramSide
            // again.
            _form.Dispose();
        }

        private void Click(string button)
        {
            ((Button)_form.Controls[button]).PerformClick();
        }

        private string Shown()
        {
            return _form.Controls["txtResultado"].Text;
        }

        /// <summary>Reads the request off the line and sends the reply.</summary>
        private Task<byte[]> Answer(int requestLength, byte[] reply)
        {
            // The device answers on another thread, since the click blocks this one while Enviar
            // waits for the reply.
            return Task.Run(() =>
            {
                byte[] request = ReadExactly(_line.Device, requestLength);
                _line.Device.Write(reply, 0, reply.Length);
                return request;
            });
        }

        [Theory]
        [InlineData("btnLeer", 3, 0, 20, "o2 add value: 42")]
        [InlineData("btnLeer256", 3, 256, 8, "Temp O2: 18")]
        [InlineData("btnAnalogicos", 4, 0, 8, "conductivity: 18")]
        public async Task ReadButtonShowsNamedValues(string button, byte function, int register, int count, string line)
        {
            // Reply bytes equal their index except slave, function and byte count, so the last
            // value shown is 2 + 2 × count; for count 20 that is 42.
            byte[] reply = Enumerable.Range(0, 3 + 2 * count).Select(i => (byte)i).ToArray();
            reply[0] = 1;
            reply[1] = function;
            reply[2] = (byte)(2 * count);
            Task<byte[]> device = Answer(8, Frame(reply));

            Click(button);

            Assert.Contains(line, Shown());
            Assert.EndsWith("CRC correcto", Shown());
            // The request is 8 bytes: slave, function, register, count and CRC.
            Assert.Equal(Frame(1, function, (byte)(register >> 8), (byte)register, 0, (byte)count), await device);
        }

        [Fact]
        public async Task ConfigWriteSendsItsFrameAndShowsAccepted()
        {
            _form.Controls["txtValores"].Text = "7,8,9";
            // Three values go into four slots, so the request is the 17-byte frame Write_Config
            // sends.
            Task<byte[]> device = Answer(17, Frame(1, 0x10, 0, 0, 0, 4));

            Click("btnConfig");

            Assert.Equal("Escritura aceptada", Shown());
            // The missing fourth value goes as 00 00.
            Assert.Equal(Frame(1, 0x10, 0, 0, 0, 4, 8, 0, 7, 0, 8, 0, 9, 0, 0), await device);
        }

        [Fact]
        public void ValueThatIsNotANumberIsShownAndNothingIsSent()
        {
            // The second entry is not a number, so Escribir stops before Enviar.
            _form.Controls["txtValores"].Text = "7,x";

            Click("btnMulti");

            Assert.StartsWith("Valor no válido", Shown());
            Thread.Sleep(200);
            Assert.Equal(0, _line.Device.BytesToRead);
        }
    }
}
