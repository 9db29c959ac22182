/*
 * Binding source with two properties, a QR code image and a prescription; through
 * ModelBase.SetProperty each raises PropertyChanged only when assigned a different value.
 */
using patientcount.DataContext;
using patientcount.Resources;
using System.Windows.Media.Imaging;

namespace patientcount.Document
{
    public class DocDonthuocViewModel : ModelBase
    {
        private BitmapImage _QRCode;
        public BitmapImage QRCode
        {
            get => _QRCode;
            set => SetProperty(ref _QRCode, value);
        }

        private tb_prescription _Bill;
        public tb_prescription Bill
        {
            get => _Bill;
            set => SetProperty(ref _Bill, value);
        }
    }
}
