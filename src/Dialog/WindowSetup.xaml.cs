/*
 * Lists report documents from tb_report.getAll in a setup window. Its command lets the user
 * replace a report's stored document bytes with a file's contents. The view model is created only
 * once the window has loaded, and it keeps the window so it can close it after a successful
 * update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace patientcount.Dialog
{
    /// <summary>
    /// Interaction logic for WindowSetup.xaml
    /// </summary>
    public partial class WindowSetup : Window
    {
        public WindowSetup()
        {
            InitializeComponent();
            this.Loaded += WindowSetup_Loaded;
        }

        private void WindowSetup_Loaded(object sender, RoutedEventArgs e)
        {
            // The view model is built on Loaded, so tb_report.getAll runs only when the window is
            // shown.
            this.DataContext = new WindowSetupVM(this);
        }
    }
    public class WindowSetupVM : Resources.ModelBase
    {
        Window _Wd;
        public Window Wd
        {
            get => _Wd;
            set
            {
                SetProperty(ref _Wd, value);
            }
        }
        IEnumerable<DataContext.tb_report> _Docs;
        public IEnumerable<DataContext.tb_report> Docs
        {
            get => _Docs;
            set
            {
                SetProperty(ref _Docs, value);
            }
        }
        public ICommand UpdateDocs
        {
            // Each read of this property returns a new RelayCommand that can always execute. The
            // command parameter is expected to be a tb_report.
            get => new Resources.RelayCommand(obj =>
            {
                var doc = obj as DataContext.tb_report;
                Microsoft.Win32.OpenFileDialog openFileDialog1 = new Microsoft.Win32.OpenFileDialog();
                openFileDialog1.Filter = "docx files (*.docx)|*.docx|All files (*.*)|*.*";
                // ShowDialog returns a nullable bool, and Value is true only when the user
                // confirms a file.
                if (openFileDialog1.ShowDialog().Value)
                {
                    // FileShare.ReadWrite lets the file be read even while another program has it
                    // open for writing.
                    using (System.IO.FileStream fs = new System.IO.FileStream(openFileDialog1.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                    {
                        using (System.IO.BinaryReader br = new System.IO.BinaryReader(fs))
                        {
                            doc.reportvalue = br.ReadBytes((Int32)fs.Length);
                            // The whole file replaces reportvalue before tb_report.update runs. On
                            // success the window closes; on failure it stays open with a message.
                            if (DataContext.tb_report.update(doc))
                                Wd.Close();
                            else
                                MessageBox.Show("Can't update document");
                        }
                    }

                }
            }, (arg) => true);
        }
        /// <summary>
        /// Creates or overwrites fileName with the bytes. On any exception it writes the exception
        /// to the console and returns false.
        /// </summary>
        public bool ByteArrayToFile(string fileName, byte[] byteArray)
        {
            try
            {
                // Open file for writing
                using (var fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    // Writes a block of bytes to this stream using data from
                    // a byte array.
                    fs.Write(byteArray, 0, byteArray.Length);

                    return true;
                }

            }
            catch (Exception exp)
            {
                // error occured, return false
                System.Console.WriteLine("Exception caught in process: {0}", exp);
                return false;
            }


        }
        public WindowSetupVM(Window _wd)
        {
            Wd = _wd;
            // Docs is loaded once here and does not refresh after an update.
            Docs = DataContext.tb_report.getAll();
        }
    }

}
