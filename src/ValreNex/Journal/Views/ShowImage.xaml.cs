/*
 * Shows a preview of a given image and reports that the user is done through iShowImageDone with
 * the value true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.CoreResources;

namespace ValreNex.Journal.Views
{
    /// <summary>
    /// Interaction logic for ShowImage.xaml
    /// </summary>
    public partial class ShowImage : UserControl
    {
        public event SingleEventArgHandler<bool> iShowImageDone;

        public ShowImage()
        {
            InitializeComponent();
        }

        public ShowImage(Image image)
        {
            InitializeComponent();
            if (image != null)
            {
                // Only the image's Source is taken; a null image leaves the preview empty.
                this.imagePrev.Source = image.Source;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The event is raised asynchronously, and any exception thrown while raising it is
                // logged instead of passed on.
                FireEvent.FireSingleEventArgAsync<bool>(this.iShowImageDone, this, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
