/*
 * Wraps one SerialPort for simple request/response use: OpenSerialPort sets 115200 baud, one stop
 * bit and no parity, then opens whatever port name mySerialPort already holds. SendData writes raw
 * bytes, and SyncReadData polls until bytes arrive or the timeout passes, turning them into text
 * through ToHexString. Close releases the port.
 */
using System;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Threading;

namespace hwTools
{
    public class SerialPortHelper
    {
        public SerialPort mySerialPort = new SerialPort();
        public string receiveData = String.Empty;                    //接收到的数据
        public byte receiveLength = 0;
        public bool flag = true;

        /// <summary>
        /// 此方法用于将byte数组逐字节转换为字符
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string ToHexString(byte[] bytes)
        {
            string hexString = string.Empty;
            if (bytes != null)
            {
                StringBuilder hexs = new StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Each byte becomes the char with the same code, so no hex digits are
                    // produced; for example 0x41 yields "A".
                    hexs.Append(Convert.ToChar(bytes[i]));                    
                }
                hexString = hexs.ToString();
            }
            return hexString;
        }

        /// <summary>
        /// 打开串口方法
        /// </summary>
        /// <returns></returns>
        public bool OpenSerialPort()   
        {
           try
            {
                mySerialPort.BaudRate = 115200; //波特率                  
                mySerialPort.StopBits = StopBits.One;//停止位
                mySerialPort.Parity = Parity.None;//校验位
                // Any exception from setting these properties or from opening the port is
                // swallowed and reported only as false.
                mySerialPort.Open();
           }catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 发送数据方法
        /// </summary>
        /// <param name="sendByte"></param>
        /// <param name="offset">发送字符偏移</param>
        /// <param name="count">发送字符长度</param>
        public void SendData(Byte[] sendByte, int offset, int count)    
        {
            mySerialPort.Write(sendByte, offset, count);
        }
        /// <summary>
        /// 同步发送数据方法
        /// </summary>
        public void syncSendData()
        {

        }
        //关闭串口
        public void Close()
        {
            mySerialPort.Close();
        }
        //同步接收数据方法
        public string SyncReadData(int outtime)
        {
            string receiveData = String.Empty;        //接收到的数据
            int waitTime = 0;                         //等待时间 （，不要修改）
            // outtime is in seconds. The loop stops only once waitTime exceeds this, so outtime 2
            // allows 201 sleeps of 10 ms (2010 ms).
            int maxTimeout = outtime * 1000;          //设置最大超时时间[单位<<毫秒>>] 
            int sleepTime = 10;                       //每次等待时间间隔

            while (true)
            {
                int n = mySerialPort.BytesToRead;  //获取数据的长度
                if (n > 0)
                {
                    byte[] bytes = new byte[n];      //创建字节数组，大小为数据的长度 
                    // Only the bytes present at this moment are read before returning, so a reply
                    // that arrives in several pieces comes back partial.
                    mySerialPort.Read(bytes, 0, n);

                    receiveData = SerialPortHelper.ToHexString(bytes);                    //将接收到的字节转换为字符串
                    break;
                }
                else
                {
                    System.Threading.Thread.Sleep(sleepTime);
                    waitTime = waitTime + sleepTime;
                    if (waitTime > maxTimeout)  //若连接超时
                    {
                        break;
                    }
                }
            }
            // Empty on timeout; this local receiveData hides the field of the same name, which
            // stays unchanged.
            return receiveData;
        }
    }
}
