/*
 * Runs the login dialog: the window gets its view model once loaded, the code-behind copies each
 * password edit into it, and the login command asks the API host for a matching user. On success
 * the user's fields go into application-wide properties and the dialog closes; otherwise a message
 * is shown and focus is sent back to the login input.
 */
using patientcount.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace patientcount.Dialog
{
    /// <summary>
    /// Interaction logic for WindowLogin.xaml
    /// </summary>
    public partial class WindowLogin : Window
    {
        public WindowLogin()
        {
            InitializeComponent();
            Loaded += WindowLogin_Loaded;
        }
        /// <summary>
        /// Creates the view model only after load and then unsubscribes, so later Loaded events do
        /// not replace it.
        /// </summary>
        private void WindowLogin_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = new WindowLoginVM(this);
            Loaded -= WindowLogin_Loaded;

        }

        /// <summary>
        /// PasswordBox.Password is not a dependency property and cannot be bound, so each change is
        /// pushed into the view model here; before Loaded the DataContext is null and the edit is
        /// skipped.
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext != null) ((dynamic)DataContext).Password = ((PasswordBox)sender).Password;
        }
    }
    public class WindowLoginVM : ModelBase
    {
        private System.Windows.Window _Wd;
        public Window Wd { get => _Wd; set => SetProperty(ref _Wd, value, "Wd"); }
        private string _Usercode;
        public string Usercode { get => _Usercode; set => SetProperty(ref _Usercode, value, "Usercode"); }
        private string _Password;
        public string Password { get => _Password; set => SetProperty(ref _Password, value, "Password"); }
        private bool _IsLoginForcus;
        public bool IsLoginForcus { get => _IsLoginForcus; set => SetProperty(ref _IsLoginForcus, value, "IsLoginForcus"); }
        public ICommand loginCommand => new RelayCommand(obj =>
        {
            var apihost = Application.Current.Properties["ApiHost"].ToString();
            // The password is sent as the uppercased result of tb_user.sha256, while the user code
            // is URL-escaped.
            var answer = Api115.Gethtml($"http://{apihost}/duoc/login?username={Uri.EscapeDataString(Usercode)}&password={tb_user.sha256(Password).ToUpper()}");
            try
            {
                var users = JsonSerializer.Deserialize<List<tb_user>>(answer);
                if (users.Count > 0)
                {
                    var account = users.First();
                    // Properties.Add throws if a key is already present, which lands in the catch
                    // below and shows the failure message.
                    Application.Current.Properties.Add("AccountAdmin", account.nhanviencode);
                    Application.Current.Properties.Add("AccountId", account.nhanvienid);
                    Application.Current.Properties.Add("AccountCode", account.nhanviencode);
                    Application.Current.Properties.Add("AccountName", account.nhanvienname);
                    Application.Current.Properties.Add("AccountDepartment", account.departmentname);
                    Application.Current.Properties.Add("AccountPhonenumber", account.nhanvienphone);

                    Wd.Close();
                }
                else
                {
                    MessageBox.Show("Đăng nhập không thành công");
                    // The flag is flipped rather than set so that the property changes on every
                    // failure.
                    IsLoginForcus = !IsLoginForcus;
                }

            }
            catch
            {
                MessageBox.Show("Đăng nhập không thành công");
                IsLoginForcus = !IsLoginForcus;
            }
        }, arg => !string.IsNullOrWhiteSpace(Usercode) && !string.IsNullOrWhiteSpace(Password));
        public WindowLoginVM(Window _wd)
        {
            IsLoginForcus = !IsLoginForcus;
            Wd = _wd;
        }


    }
}
