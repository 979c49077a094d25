/*
 * Serves as a bindable model for serial printing. It lists the option values and exposes index
 * properties that read from and write to a SerialPort created for the selected port name. Changing
 * selectedPort creates the port and raises PropertyChanged for all five index properties, so bound
 * controls re-read the new port's settings. print_out opens the port, writes the whole first
 * output file as text and closes it again.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;

namespace BPLOT_BUILDER
{
    public class PRINT : INotifyPropertyChanged
    {
        /// <summary>
        /// Filled once in the constructor from SerialPort.GetPortNames and never refreshed
        /// afterwards.
        /// </summary>
        private string[] __ports;
        private int __selectedPort;

        private string[] out_files { get; set; }

        /// <summary>ボーレート一覧</summary>
        public int[] boudRate
        {
            // A new array is returned on each read, and the index getter finds the port's rate
            // with Array.IndexOf, so the default 9600 gives index 6 and any rate missing from the
            // list gives -1.
            get { return new int[] { 110, 300, 600, 1200, 2400, 4800, 9600, 14400, 19200, 38400, 56000, 57600, 115200, 128000, 256000 }; }
        }

        /// <summary>ポート一覧</summary>
        public string[] ports
        {
            get { return __ports; }
            private set { __ports = value; }
        }

        public int[] dataBits
        {
            get { return new int[] { 5, 6, 7, 8 }; }
        }

        public double[] stopBits
        {
            // The order here matches stopBitsIndex, where 0 means One, 1 means OnePointFive and 2
            // means Two.
            get { return new double[] { 1, 1.5, 2 }; }
        }

        public string[] parity
        {
            get { return new string[] { "None", "Odd", "Even" }; }
        }

        public string[] handshake
        {
            // The order matches handshakeIndex, where 0 is None and 1 is XOnXOff.
            get { return new string[] { "なし", "Xon/Xoff" }; }
        }

        public int selectedPort
        {
            get { return __selectedPort; }
            set
            {
                // The port has to be set up before the notifications go out, because the index
                // getters read from __serialPort.
                __selectedPort = value;
                initPort();
                OnPropertyChanged("baudRateIndex");
                OnPropertyChanged("dataBitsIndex");
                OnPropertyChanged("handshakeIndex");
                OnPropertyChanged("parityIndex");
                OnPropertyChanged("stopBitsIndex");
            }
        }

        private SerialPort __serialPort { get; set; }

        private void initPort()
        {
            // An index out of range leaves __serialPort as it was, so with no ports it stays null.
            if (selectedPort < 0 || selectedPort >= ports.Length)
                return;
            // Keeps the existing port, and its settings, when the same name is selected again.
            if (__serialPort != null && __serialPort.PortName == ports[selectedPort])
                return;
            // A new port starts with SerialPort's defaults, so settings made on the previous port
            // are not carried over.
            __serialPort = new SerialPort(ports[selectedPort]);
        }

        public int baudRateIndex
        {
            get
            {
                if (__serialPort == null)
                    return -1;
                int rate = __serialPort.BaudRate;
                return Array.IndexOf(boudRate, rate);
            }
            // This assumes a port exists and the index is in range: a null port throws
            // NullReferenceException, and -1 throws IndexOutOfRangeException.
            set { __serialPort.BaudRate = boudRate[value]; }
        }

        public int dataBitsIndex
        {
            get
            {
                if (__serialPort == null)
                    return -1;
                // The default of 8 data bits maps to index 3.
                int bits = __serialPort.DataBits;
                return Array.IndexOf(dataBits, bits);
            }
            set { __serialPort.DataBits = dataBits[value]; }
        }

        public int stopBitsIndex
        {
            get
            {
                if (__serialPort == null)
                    return -1;
                switch (__serialPort.StopBits)
                {
                    case StopBits.One:
                        return 0;
                    case StopBits.OnePointFive:
                        return 1;
                    case StopBits.Two:
                        return 2;
                    default:
                        return -1;
                }
            }
            set
            {
                switch (value)
                {
                    case 0:
                        __serialPort.StopBits = StopBits.One;
                        break;
                    case 1:
                        __serialPort.StopBits = StopBits.OnePointFive;
                        break;
                    case 2:
                        __serialPort.StopBits = StopBits.Two;
                        break;
                    default:
                        __serialPort.StopBits = StopBits.None;
                        break;
                }
            }
        }

        public int parityIndex
        {
            get
            {
                if (__serialPort == null)
                    return -1;
                switch (__serialPort.Parity)
                {
                    case Parity.None:
                        return 0;
                    case Parity.Odd:
                        return 1;
                    case Parity.Even:
                        return 2;
                    default:
                        return -1;
                }
            }
            set
            {
                // Values other than 0 to 2 are ignored, so parity stays as it was.
                switch (value)
                {
                    case 0:
                        __serialPort.Parity = Parity.None;
                        break;
                    case 1:
                        __serialPort.Parity = Parity.Odd;
                        break;
                    case 2:
                        __serialPort.Parity = Parity.Even;
                        break;
                }
            }
        }

        public int handshakeIndex
        {
            get
            {
                if (__serialPort == null)
                    return -1;
                switch (__serialPort.Handshake)
                {
                    case Handshake.None:
                        return 0;
                    case Handshake.XOnXOff:
                        return 1;
                    default:
                        return -1;
                }
            }
            set
            {
                // Values other than 0 and 1 are ignored, so the handshake stays as it was.
                switch (value)
                {
                    case 0:
                        __serialPort.Handshake = Handshake.None;
                        break;
                    case 1:
                        __serialPort.Handshake = Handshake.XOnXOff;
                        break;
                }
            }
        }

        public PRINT(params string[] paths)
        {
            out_files = paths;
            ports = SerialPort.GetPortNames();
            // Setting the property, rather than the field, runs initPort, so the first port is
            // created when there is one.
            selectedPort = 0;
        }

        /// <summary>出力ファイルの内容をシリアルポートへ送る</summary>
        public void print_out()
        {
            //ポートが一つもないときは印刷できない
            if (__serialPort == null)
            {
                System.Windows.MessageBox.Show("シリアルポートがありません。", "エラー", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                return;
            }
            // Only the first path is sent, and it is read as text before the port is opened.
            string text = File.ReadAllText(out_files[0]);
            // The port is opened before the try, so Close runs only after a successful Open, and
            // it runs even when Write throws.
            __serialPort.Open();
            try
            {
                __serialPort.Write(text);
            }
            finally
            {
                __serialPort.Close();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName = "")
        {
            // With no subscribers, nothing is raised.
            if (PropertyChanged == null)
                return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
