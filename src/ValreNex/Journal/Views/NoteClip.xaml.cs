/*
 * Shows one journal note as a WPF clip: a preview row with title and date, plus an editor panel
 * chosen by the note's exact runtime type (NoteEntries for a plain JournalNote or a null note,
 * OrderEntries for an OrderNote). The constructor copies the note into the preview and editor,
 * then binds the preview title either to the editor's title box or to the model's NoteTitle.
 * Clicks toggle expand and collapse storyboards, sharing editExpanded with OpenMe and CloseMe.
 * Saving rebuilds the note from the editor fields before raising iNoteSaveClicked, while deleting
 * raises iNoteDeleteClicked with the note's ID. Clicked image thumbnails are passed through the
 * dispatcher and raised again as iPreviewImage.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Data;
using System.Windows.Documents;
using Shapes = System.Windows.Shapes;
using Animation = System.Windows.Media.Animation;

using ValreNex.Journal.Controllers;
using ValreNex.Journal.Models;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using System.IO;

namespace ValreNex.Journal.Views
{
    public partial class NoteClip : UserControl
    {
        /// <summary>
        /// The note being shown and edited; it stays null when the constructor gets null and in the
        /// parameterless constructor.
        /// </summary>
        public JournalNote myType;
        /// <summary>
        /// Editor panel whose concrete type (NoteEntries or OrderEntries) decides the branch taken
        /// by FillOutMyDetails, SetBindings, RebuildNoteFromInfo and AddControlToNoteClip.
        /// </summary>
        public Control myDetailsControl;
        public event SingleEventArgHandler<JournalNote> iNoteSaveClicked;
        public event SingleEventArgHandler<Guid> iNoteDeleteClicked;
        public event SingleEventArgHandler<Image> iPreviewImage;
        private JournalController tjControl = JournalController.Instance;
        private bool isNew;
        /// <summary>
        /// Records whether the editor is expanded, so a click knows whether to play the collapse or
        /// the expand storyboard; OpenMe and CloseMe keep it in step.
        /// </summary>
        public bool editExpanded;

        /// <summary>
        /// Leaves myType null and creates a NoteEntries editor, but neither adds that editor to
        /// grdMain nor sets any binding.
        /// </summary>
        public NoteClip()
        {
            InitializeComponent();
            this.Height = 75;
            this.myDetailsControl = new NoteEntries();
        }

        public NoteClip(JournalNote noteType, bool newClip = false)
        {
            if (noteType != null)
            {
                this.myType = noteType;
            }
            
            InitializeComponent();
            this.isNew = newClip;
            this.Height = 75;
            this.Width = 470;
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

            // The checks compare exact types, so a JournalNote subclass other than OrderNote
            // matches neither branch and leaves myDetailsControl null, and SetBindings then binds
            // nothing.
            if (myType == null || this.myType.GetType() == typeof(JournalNote))
            {
                this.myDetailsControl = new NoteEntries();
                // A null note still gets an editor, but it is neither filled nor placed in the
                // grid.
                if (myType != null)
                {
                    FillOutMyPreview();
                    FillOutMyDetails();
                }
            }
            else if (this.myType.GetType() == typeof(OrderNote))
            {
                this.myDetailsControl = new OrderEntries();
                FillOutMyPreview();
                FillOutMyDetails();
            }
            // Must follow the choice of myDetailsControl, because the binding chosen depends on
            // that editor's type.
            SetBindings();
        }

        /// <summary>
        /// Wraps the bitmap in an ImagePreview whose click is routed through
        /// newPreview_iImageClicked; a null source adds nothing, and if stkImages already holds a
        /// child the new preview is dropped, so only the first thumbnail is kept.
        /// </summary>
        private void AddImageToNoteClip(BitmapSource source)
        {
            try
            {
                ImagePreview newPreview = new ImagePreview();

                if (source != null)
                {
                    newPreview.imgPreviewImage.Source = source;
                    newPreview.iImageClicked += new SingleEventArgHandler<Image>(newPreview_iImageClicked);
                    if (stkImages.Children.Count == 0)
                    {
                        stkImages.Children.Add(newPreview);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Acts only for OrderEntries editors: renders the element to a 750x280 bitmap through
        /// GetImageOfControl and adds it as a thumbnail under the same first-only rule; an element
        /// that isn't a Control becomes null, Measure then throws, and the catch logs it.
        /// </summary>
        private void AddControlToNoteClip(UIElement control)
        {
            if (myDetailsControl is OrderEntries && control != null)
            {
                try
                {
                    Control controlToConvert = control as Control;
                    ImagePreview newPreview = new ImagePreview();

                    newPreview.imgPreviewImage.Source = GetImageOfControl(controlToConvert);
                    newPreview.iImageClicked += new SingleEventArgHandler<Image>(newPreview_iImageClicked);
                    if (stkImages.Children.Count == 0)
                    {
                        stkImages.Children.Add(newPreview);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
            }
        }

        /// <summary>
        /// Passes the received element to AddControlToNoteClip with Dispatcher.BeginInvoke, so the
        /// visual work runs on this control's UI thread whatever thread raised the event; a
        /// non-UIElement argument arrives as null and is ignored there.
        /// </summary>
        private void tjControl_iUIElementForImageResponse(object sender, SingleEventArg<object> e)
        {
            UIElement controlToConvert = e.ArgumentT as UIElement;

            try
            {
                Dispatcher.BeginInvoke((Action<UIElement>)AddControlToNoteClip, controlToConvert);
            }
            catch (Exception ex) { Log.Error(ex); }
        }

        /// <summary>
        /// For plain notes the preview title follows the editor's title TextBox and the model
        /// changes only when saved; for order notes it binds two-way straight to the model's
        /// NoteTitle.
        /// </summary>
        private void SetBindings()
        {
            try
            {
                if (myType is JournalNote && myDetailsControl is NoteEntries)
                {
                    txtTitlePreview.SetBinding(TextBox.TextProperty, new Binding("Text") { Source = ((NoteEntries)myDetailsControl).txtNoteTitle });
                }
                else if (myType is OrderNote && myDetailsControl is OrderEntries)
                {
                    Binding myBinding = new Binding("NoteTitle");
                    myBinding.Source = myType;
                    myBinding.Mode = BindingMode.TwoWay;
                    txtTitlePreview.SetBinding(TextBox.TextProperty, myBinding);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Needs a non-null myType; the constructor calls it only when a note exists.
        /// </summary>
        private void FillOutMyPreview()
        {
            this.txtTitlePreview.Text = this.myType.NoteTitle;
            this.txtDatePreview.Text = this.myType.NoteDate.ToString();
        }

        /// <summary>
        /// Copies myType into the editor's fields and places the editor in grdMain at row 1,
        /// spanning two rows.
        /// </summary>
        private void FillOutMyDetails()
        {
            try
            {
                if (this.myDetailsControl.GetType() == typeof(NoteEntries))
                {
                    ((NoteEntries)this.myDetailsControl).txtNoteTitle.Text = myType.NoteTitle;
                    ((NoteEntries)this.myDetailsControl).dpNoteDate.Date = myType.NoteDate;
                    // Uses each category's int value as the combo index, so the combo items must
                    // appear in the same order as those values; any other category, such as
                    // OrderNote, falls back to Note.
                    switch (myType.NoteCategory)
                    {
                        case noteCategory.Note:
                            ((NoteEntries)this.myDetailsControl).cmbNoteType.SelectedIndex = (int)noteCategory.Note;
                            break;
                        case noteCategory.PreMarket:
                            ((NoteEntries)this.myDetailsControl).cmbNoteType.SelectedIndex = (int)noteCategory.PreMarket;
                            break;
                        case noteCategory.PostMarket:
                            ((NoteEntries)this.myDetailsControl).cmbNoteType.SelectedIndex = (int)noteCategory.PostMarket;
                            break;
                        default:
                            ((NoteEntries)this.myDetailsControl).cmbNoteType.SelectedIndex = (int)noteCategory.Note;
                            break;
                    }
                    // The whole text becomes one paragraph; unlike the order branch, tabs aren't
                    // split here.
                    FlowDocument doc = new FlowDocument();
                    doc.Blocks.Add(new Paragraph(new Run(myType.NoteText)));
                    ((NoteEntries)this.myDetailsControl).rtNoteText.Document = doc;
                    this.grdMain.Children.Add(myDetailsControl);
                    this.myDetailsControl.SetValue(Grid.RowProperty, 1);
                    this.myDetailsControl.SetValue(Grid.RowSpanProperty, 2);
                }
                else if (myDetailsControl is OrderEntries)
                {
                    ((OrderEntries)this.myDetailsControl).txtNoteTitle.Text = myType.NoteTitle;
                    ((OrderEntries)this.myDetailsControl).dpNoteDate.Date = myType.NoteDate;
                    // OrderEntries is created only for an OrderNote, so this cast yields the
                    // order.
                    OrderNote thisOrder = myType as OrderNote;

                    // The note's stored image becomes the clip's single thumbnail.
                    AddImageToNoteClip(myType.ImageSource);

                    // A new clip skips the order-specific fields, leaving those combos at their
                    // defaults; FeelingNum is shown as text (3 becomes "3") and parsed back with
                    // int.Parse when saving.
                    if(!isNew)
                    {
                        ((OrderEntries)this.myDetailsControl).cmbRateFeeling.Text = thisOrder.FeelingNum.ToString();
                        ((OrderEntries)this.myDetailsControl).cmbFeelingDescript.Text = thisOrder.FeelingString;
                        ((OrderEntries)this.myDetailsControl).cmbWhyDescript.Text = thisOrder.WhyString;
                        ((OrderEntries)this.myDetailsControl).cmbThoughtsDescript.Text = thisOrder.WhatString;

                        ((OrderEntries)this.myDetailsControl).cmbTradeTypeDescript.Text = thisOrder.TradeType.ToString();
                    }
                    
                    FlowDocument doc = new FlowDocument();
                    // Each tab-separated segment becomes its own paragraph, so "a\tb" gives
                    // paragraphs "a" and "b"; with no tab Split returns the whole text as its only
                    // element, which the else branch shows.
                    string[] noteSplit = myType.NoteText.Split('\t');
                    if (noteSplit.Length > 1)
                    {
                        for (int i = 0; i < noteSplit.Length; i++)
                        {
                            doc.Blocks.Add(new Paragraph(new Run(noteSplit[i])));
                        }
                    }
                    else
                    {
                        doc.Blocks.Add(new Paragraph(new Run(noteSplit[0])));
                    }

                    ((OrderEntries)this.myDetailsControl).rtNoteText.Document = doc;
                    this.grdMain.Children.Add(myDetailsControl);
                    this.myDetailsControl.SetValue(Grid.RowProperty, 1);
                    this.myDetailsControl.SetValue(Grid.RowSpanProperty, 2);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Passes the clicked image through the dispatcher so RouteImageClicked runs on the UI
        /// thread.
        /// </summary>
        private void newPreview_iImageClicked(object sender, SingleEventArg<Image> e)
        {
            Dispatcher.BeginInvoke((Action<Image>)RouteImageClicked, e.ArgumentT);
        }

        /// <summary>
        /// Raises the image again to this clip's listeners as iPreviewImage through the FireEvent
        /// helper.
        /// </summary>
        private void RouteImageClicked(Image imageToRoute)
        {
            try
            {
                FireEvent.FireSingleEventArgAsync<Image>(iPreviewImage, this, imageToRoute);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Every click plays SelectClipStoryboard and then toggles the editor: order notes use
        /// ExpandOrderEdit or CollapseOrderEdit, others ExpandEdit or CollapseEdit; the arrow
        /// points down when expanded and up when collapsed. A missing resource makes FindResource
        /// throw, and the catch logs it.
        /// </summary>
        private void noteClip_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Animation.Storyboard storyboard = FindResource("SelectClipStoryboard") as Animation.Storyboard;
                storyboard.Begin();
                if (this.myType is OrderNote)
                {
                    if (!editExpanded)
                    {
                        Animation.Storyboard editStoryboard = FindResource("ExpandOrderEdit") as Animation.Storyboard;
                        editStoryboard.Begin();
                        editExpanded = true;

                        Uri resourceUri = new Uri("/Images/Arrows3Down.png", System.UriKind.Relative);
                        image1.Source = new BitmapImage(resourceUri);
                    }
                    else
                    {
                        Animation.Storyboard editStoryboard = FindResource("CollapseOrderEdit") as Animation.Storyboard;
                        editStoryboard.Begin();
                        editExpanded = false;

                        Uri resourceUri = new Uri("/Images/Arrows3Up.png", System.UriKind.Relative);
                        image1.Source = new BitmapImage(resourceUri);
                    }
                }
                else
                {
                    if (!editExpanded)
                    {
                        Animation.Storyboard editStoryboard = FindResource("ExpandEdit") as Animation.Storyboard;
                        editStoryboard.Begin();
                        editExpanded = true;

                        Uri resourceUri = new Uri("/Images/Arrows3Down.png", System.UriKind.Relative);
                        image1.Source = new BitmapImage(resourceUri);
                    }
                    else
                    {
                        Animation.Storyboard editStoryboard = FindResource("CollapseEdit") as Animation.Storyboard;
                        editStoryboard.Begin();
                        editExpanded = false;

                        Uri resourceUri = new Uri("/Images/Arrows3Up.png", System.UriKind.Relative);
                        image1.Source = new BitmapImage(resourceUri);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void btnSaveNote_Click(object sender, RoutedEventArgs e)
        {
            SaveNoteHandler();
        }

        /// <summary>
        /// The rebuild runs first so the event carries the edited values; the event gets this same
        /// myType instance, and args only holds it on the way. If the rebuild throws, no save event
        /// is raised.
        /// </summary>
        private void SaveNoteHandler()
        {
            try
            {
                this.RebuildNoteFromInfo();
                SingleEventArg<JournalNote> args = new SingleEventArg<JournalNote>();
                args.ArgumentT = this.myType;
                FireEvent.FireSingleEventArgAsync<JournalNote>(iNoteSaveClicked, this, args.ArgumentT);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Sends only the note's ID, so myType must be non-null.
        /// </summary>
        private void DeleteNoteHandler()
        {
            try
            {
                FireEvent.FireSingleEventArgAsync<Guid>(iNoteDeleteClicked, this, this.myType.NoteID);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Copies the stream from its current position in 16 KB chunks until Read returns 0,
        /// without closing the stream; a 40,000-byte stream takes reads of 16384, 16384 and 7232
        /// bytes.
        /// </summary>
        private byte[] ReadInImageStream(Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Writes the editor values back into myType. Any type other than OrderNote is handled as a
        /// plain note through a NoteEntries cast; if the editor isn't a NoteEntries, that cast
        /// yields null and the access throws into SaveNoteHandler.
        /// </summary>
        private void RebuildNoteFromInfo()
        {
            if (this.myType.GetType() != typeof(OrderNote))
            {
                NoteEntries thisRegNote = this.myDetailsControl as NoteEntries;
                myType.NoteTitle = thisRegNote.txtNoteTitle.Text;
                myType.NoteDate = thisRegNote.dpNoteDate.Date;
                // Maps the combo's display text to a category; any other text, including empty,
                // becomes Note.
                switch (thisRegNote.cmbNoteType.Text)
                {
                    case "Pre-Market":
                        myType.NoteCategory = noteCategory.PreMarket;
                        break;
                    case "Post-Market":
                        myType.NoteCategory = noteCategory.PostMarket;
                        break;
                    case "Note":
                        myType.NoteCategory = noteCategory.Note;
                        break;
                    default:
                        myType.NoteCategory = noteCategory.Note;
                        break;
                }
                TextRange textRange = new TextRange(thisRegNote.rtNoteText.Document.ContentStart, thisRegNote.rtNoteText.Document.ContentEnd);
                myType.NoteText = textRange.Text;
            }
            else if (this.myDetailsControl is OrderEntries && this.myType.GetType() == typeof(OrderNote))
            {
                OrderEntries thisOrderNote = this.myDetailsControl as OrderEntries;
                OrderNote thisOrderType = this.myType as OrderNote;

                // Order notes always get the OrderNote category, whatever they held before.
                thisOrderType.NoteCategory = noteCategory.OrderNote;
                // int.Parse throws on empty or non-numeric rating text, so the fields after this
                // line aren't written and SaveNoteHandler logs the error without raising the save
                // event.
                thisOrderType.FeelingNum = int.Parse(thisOrderNote.cmbRateFeeling.Text);
                thisOrderType.FeelingString = thisOrderNote.cmbFeelingDescript.Text;
                thisOrderType.WhyString = thisOrderNote.cmbWhyDescript.Text;
                thisOrderType.WhatString = thisOrderNote.cmbThoughtsDescript.Text;
                // Text other than the three listed leaves TradeType unchanged.
                switch (thisOrderNote.cmbTradeTypeDescript.Text)
                {
                    case "Entry":
                        thisOrderType.TradeType = tradeType.Entry;
                        break;
                    case "Exit":
                        thisOrderType.TradeType = tradeType.Exit;
                        break;
                    case "Reversal":
                        thisOrderType.TradeType = tradeType.Reversal;
                        break;
                    default:
                        break;

                }
                // Reading the whole document as plain text joins paragraphs with line breaks, not
                // tabs, so the tab-split form used when loading isn't rebuilt.
                TextRange textRange = new TextRange(thisOrderNote.rtNoteText.Document.ContentStart, thisOrderNote.rtNoteText.Document.ContentEnd);
                thisOrderType.NoteText = textRange.Text;
                thisOrderType.NoteTitle = thisOrderNote.txtNoteTitle.Text;
                thisOrderType.NoteDate = thisOrderNote.dpNoteDate.Date;
            }
        }

        /// <summary>
        /// Forces the expanded state with the same storyboard and arrow as a click, without
        /// SelectClipStoryboard; it doesn't check editExpanded, so calling it while expanded plays
        /// the expansion again.
        /// </summary>
        public void OpenMe()
        {
            if (this.myType is OrderNote)
            {
                Animation.Storyboard editStoryboard = FindResource("ExpandOrderEdit") as Animation.Storyboard;
                editStoryboard.Begin();
                editExpanded = true;

                Uri resourceUri = new Uri("/Images/Arrows3Down.png", System.UriKind.Relative);
                image1.Source = new BitmapImage(resourceUri);
            }
            else
            {
                Animation.Storyboard editStoryboard = FindResource("ExpandEdit") as Animation.Storyboard;
                editStoryboard.Begin();
                editExpanded = true;

                Uri resourceUri = new Uri("/Images/Arrows3Down.png", System.UriKind.Relative);
                image1.Source = new BitmapImage(resourceUri);
            }
        }

        /// <summary>
        /// Mirror of OpenMe: forces the collapsed state whatever editExpanded holds.
        /// </summary>
        public void CloseMe()
        {
            if (this.myType is OrderNote)
            {
                Animation.Storyboard editStoryboard = FindResource("CollapseOrderEdit") as Animation.Storyboard;
                editStoryboard.Begin();
                editExpanded = false;

                Uri resourceUri = new Uri("/Images/Arrows3Up.png", System.UriKind.Relative);
                image1.Source = new BitmapImage(resourceUri);
            }
            else
            {
                Animation.Storyboard editStoryboard = FindResource("CollapseEdit") as Animation.Storyboard;
                editStoryboard.Begin();
                editExpanded = false;

                Uri resourceUri = new Uri("/Images/Arrows3Up.png", System.UriKind.Relative);
                image1.Source = new BitmapImage(resourceUri);
            }
        }

        /// <summary>
        /// Plays the delete animation and asks listeners to delete by ID; the clip doesn't remove
        /// itself here.
        /// </summary>
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            Animation.Storyboard storyboard = FindResource("DeleteNoteStoryboard") as Animation.Storyboard;
            storyboard.Begin();
            DeleteNoteHandler();
        }

        /// <summary>
        /// Measures and arranges the control at a fixed 750x280 and renders it at 96 DPI into a
        /// Pbgra32 bitmap of that size, so content outside that area is cut off; the Measure and
        /// Arrange calls also change the control's own layout.
        /// </summary>
        public static ImageSource GetImageOfControl(Control controlToConvert)
        {
            System.Windows.Size size = new System.Windows.Size(750, 280);
            controlToConvert.Measure(size);
            controlToConvert.Arrange(new Rect(size));
            
            var renderBitmap = new RenderTargetBitmap(750,280, 96d, 96d, System.Windows.Media.PixelFormats.Pbgra32);
            renderBitmap.Render(controlToConvert);
            return renderBitmap;
        }
    }
}
