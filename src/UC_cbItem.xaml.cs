/*
 * Item content for a ComboBox drop-down that, on a left-button release over its grid, selects its
 * own index in the owning ComboBox and closes the list.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Sound_Tune
{
    public partial class UC_cbItem : UserControl
    {
        private int index = -1;//目前item的index
        private ComboBox cb;//父ComboBox

        //傳進來的tag為父ComboBox，以及當下item的index
        public UC_cbItem(ComboBox _cb, int _index)
        {
            InitializeComponent();

            cb = _cb;//ComboBox
            index = _index;//這item的index
        }

        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            cb.SelectedIndex = index;
            cb.IsDropDownOpen = false;
        }
    }
}
