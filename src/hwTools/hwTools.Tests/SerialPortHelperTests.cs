/*
 * These tests run SerialPortHelper against a socat pseudo-terminal that echoes every byte back, so
 * a read returns what was sent. WithEchoPort opens the port and kills socat in its finally block,
 * and each job closes the helper itself.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace hwTools.Tests
{
    public class SerialPortHelperTests
    {
        /// <summary>
        /// 用socat创建虚拟串口（回显收到的每个字节）代替真实设备，打开后交给job
        /// </summary>
        private static void WithEchoPort(Action<SerialPortHelper> job)
        {
            string path = Path.Combine(Path.GetTempPath(), "hwTools-" + Guid.NewGuid().ToString("N"));
            Process socat = Process.Start("socat", "pty,raw,echo=0,link=" + path + " exec:cat");
            // socat creates the link after Start returns, so this polls every 10 ms for up to 500
            // tries (about 5 s) before opening.
            for (int i = 0; i < 500 && !File.Exists(path); i++)
            {
                Thread.Sleep(10);
            }
            try
            {
                SerialPortHelper helper = new SerialPortHelper();
                helper.mySerialPort.PortName = path;
                Assert.True(helper.OpenSerialPort());
                job(helper);
            }
            finally
            {
                socat.Kill();
                socat.WaitForExit();
            }
        }

        [Fact]
        public void OpenSendReadClose()
        {
            WithEchoPort(helper =>
            {
                Assert.Equal(115200, helper.mySerialPort.BaudRate);
                byte[] sendByte = Encoding.ASCII.GetBytes("[hello]");
                // Offset 1 and count 5 send only "hello", so the echo has no brackets.
                helper.SendData(sendByte, 1, 5);
                Assert.Equal("hello", helper.SyncReadData(2));
                helper.Close();
                Assert.False(helper.mySerialPort.IsOpen);
            });
        }

        [Fact]
        public void SyncReadDataIsEmptyWhenNothingArrives()
        {
            WithEchoPort(helper =>
            {
                // With nothing sent, the echo stays silent, so the 1-second read should be empty.
                Assert.Equal(String.Empty, helper.SyncReadData(1));
                helper.Close();
            });
        }

        [Fact]
        public void OpenSerialPortFailsForMissingPort()
        {
            SerialPortHelper helper = new SerialPortHelper();
            helper.mySerialPort.PortName = "/dev/hwTools-missing";
            Assert.False(helper.OpenSerialPort());
        }

        [Fact]
        public void ToHexStringMapsEachByteToOneChar()
        {
            // 0xE9 becomes U+00E9, so each byte maps to the char of the same value, not to two hex
            // digits.
            Assert.Equal("A\u00e9\0", SerialPortHelper.ToHexString(new byte[] { 0x41, 0xE9, 0x00 }));
            Assert.Equal(String.Empty, SerialPortHelper.ToHexString(null));
        }
    }
}
