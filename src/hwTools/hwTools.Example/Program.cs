/*
 * Opens the serial port named by the first argument, sends the second argument as ASCII bytes,
 * then prints the reply and closes the port. Returns 1 if the port cannot be opened.
 */
using System;
using System.Text;

namespace hwTools.Example
{
    /// <summary>
    /// 示例：打开串口，发送文本，读取应答并关闭
    /// 用法：PORT TEXT [SECONDS]
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            SerialPortHelper helper = new SerialPortHelper();
            helper.mySerialPort.PortName = args[0];
            if (!helper.OpenSerialPort())
            {
                Console.WriteLine("Cannot open " + args[0]);
                return 1;
            }
            byte[] sendByte = Encoding.ASCII.GetBytes(args[1]);
            helper.SendData(sendByte, 0, sendByte.Length);
            // With no third argument, the read waits 1 second.
            int outtime = args.Length > 2 ? int.Parse(args[2]) : 1;   //超时时间[单位<<秒>>]
            Console.WriteLine(helper.SyncReadData(outtime));
            helper.Close();
            return 0;
        }
    }
}
