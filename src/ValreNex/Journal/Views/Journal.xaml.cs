/*
 * Shows a trading journal. Notes from the shared JournalController are laid out as NoteClip
 * controls in four panels (All, Pre-Market, Post Market and Order Notes), alongside month
 * expanders holding Calendar1 pickers, a year combo box, a search popup and an image preview
 * overlay. Control runs in a loop: a user action such as picking a date, saving, deleting or
 * searching calls the controller, and the controller answers by raising events. The handlers here
 * queue work on the dispatcher, and that work rebuilds the panels from the controller's
 * customerNotes, notesByDate or searchResults lists. Every clip created here has its save, delete
 * and preview events wired back into this control, and the month expanders from XAML must exist
 * before any subscription happens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using System.Globalization;

using ValreNex.Journal.Controllers;
using ValreNex.Journal.Models;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;
using ValreNex.OptionNavigator.CoreResources;


namespace ValreNex.Journal.Views
{
    /// <summary>
    /// Interaction logic for Journal.xaml
    /// </summary>
    public partial class Journal : UserControl
    {
        /// <summary>
        /// Holds the note given to the second constructor; stays null with the default constructor
        /// or a null argument.
        /// </summary>
        private JournalNote _jNote;
        /// <summary>
        /// Backing items for cmbYears, filled once by FillYearList.
        /// </summary>
        private List<ComboBoxItem> yearList;
        /// <summary>
        /// The preview overlay most recently created by ShowImage; each preview replaces it.
        /// </summary>
        private ShowImage imagePrev;

        /// <summary>
        /// The controller is a shared Instance, so each Journal adds its own handlers to the same
        /// object and every live instance reacts to each of its events.
        /// </summary>
        public ValreNex.Journal.Controllers.JournalController tjControl = ValreNex.Journal.Controllers.JournalController.Instance;



        /// <summary>
        /// Created up front and reused by txtSearch_PreviewMouseDown, so the search parameters read
        /// back in LoadSearchResults always come from this one popup.
        /// </summary>
        private SearchNotes searchPop = new SearchNotes();

        

        #region CTOR's
        public Journal()
        {
            // InitializeComponent has to come first: SubscribeToControllerEvents walks the month
            // expanders and FillYearList fills cmbYears, and both are created from XAML.
            InitializeComponent();
            SubscribeToControllerEvents();
            yearList = new List<ComboBoxItem>();
            FillYearList();
            // Expands the current month, then asks the controller for today's notes; they come
            // back through iHaveNotesForDate, which reloads the panels by date.
            OpenTodaysCalendar();
            tjControl.LoadCustomerNotesByDate(DateTime.Now);
            
        }

        /// <summary>
        /// Builds the same view without opening today's calendar or asking for notes, so the panels
        /// stay empty until a date is picked, a search runs or a controller event arrives.
        /// </summary>
        public Journal(JournalNote note)
        {
            InitializeComponent();

            if (note != null)
            {
                _jNote = note;
            }

            SubscribeToControllerEvents();
            yearList = new List<ComboBoxItem>();
            FillYearList();
        }
        #endregion

        #region MEMBERS


        /// <summary>
        /// Controller events may be raised on any thread, so each handler in this region posts its
        /// work to the control's Dispatcher; the try blocks only catch failures while queueing, not
        /// exceptions thrown later inside the queued method.
        /// </summary>
        void tjControl_iStartNewOrderNote(object sender, SingleEventArg<JournalNote> e)
        {
            try
            {
                base.Dispatcher.BeginInvoke(new Action<JournalNote>(CreateNewOrderNote), e.ArgumentT);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void tjControl_iSaveNoteResponse(object sender, SingleEventArg<bool> e)
        {
            try
            {
                // Passes the controller's success flag through; SaveNotesHandler returns at once
                // when it is false.
                base.Dispatcher.BeginInvoke(new Action<bool>(SaveNotesHandler), e.ArgumentT);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void tjControl_iUpdateNoteResponse(object sender, SingleEventArg<bool> e)
        {
            try
            {
                // The flag in the event is not read; false means the panels are rebuilt from
                // customerNotes rather than by date.
                base.Dispatcher.BeginInvoke(new Action<bool>(ReloadNotes), false);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void tjControl_iDeleteNoteResponse(object sender, SingleEventArg<bool> e)
        {
            try
            {
                // Only a successful delete reloads from customerNotes; on false the panels keep
                // whatever DeleteNoteHandler left.
                if (e.ArgumentT == true)
                {
                    base.Dispatcher.BeginInvoke(new Action<bool>(ReloadNotes), false);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void tjControl_iHaveSearchResults(object sender, EventArgs e)
        {
            try
            {
                base.Dispatcher.BeginInvoke(new Action(LoadSearchResults));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void tjControl_iHaveNotesForDate(object sender, SingleEventArg<List<JournalNote>> e)
        {
            try
            {
                // The list carried by the event is not read; ReloadNotes(true) takes the notes
                // from tjControl.notesByDate instead.
                base.Dispatcher.BeginInvoke(new Action<bool>(ReloadNotes), true);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void clip_iPreviewImage(object sender, SingleEventArg<Image> e)
        {
            try
            {
                base.Dispatcher.BeginInvoke(new Action<Image>(ShowImage), e.ArgumentT);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void imagePrev_iShowImageDone(object sender, SingleEventArg<bool> e)
        {
            try
            {
                base.Dispatcher.BeginInvoke(new Action(CloseImage));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void clip_iNoteDeleteClicked(object sender, SingleEventArg<Guid> e)
        {
            try
            {
                // The Guid in the event is not used: the sender clip itself is forwarded, and
                // DeleteNoteHandler reads the ID from that clip's note.
                base.Dispatcher.BeginInvoke(new Action<object>(DeleteNoteHandler), sender);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void newClipAll_iNoteSaveClicked(object sender, SingleEventArg<JournalNote> e)
        {
            try
            {
                // Called directly rather than through the dispatcher; the outcome arrives later
                // through iSaveNoteResponse.
                tjControl.SaveNote(e.ArgumentT);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        void searchPop_iSearchCancelled(object sender, EventArgs e)
        {
            foreach (UIElement item in grdMain.Children)
            {
                if (item is SearchNotes)
                {
                    // Returning right after Remove means the loop never continues over the
                    // Children collection it has just changed.
                    grdMain.Children.Remove((SearchNotes)item);
                    return;
                }
            }
        }
        #endregion

        #region METHODS

        private void SubscribeToControllerEvents()
        {
            tjControl.iStartNewOrderNote += new SingleEventArgHandler<JournalNote>(tjControl_iStartNewOrderNote);
            tjControl.iSaveNoteResponse += new SingleEventArgHandler<bool>(tjControl_iSaveNoteResponse);
            tjControl.iDeleteNoteResponse += new SingleEventArgHandler<bool>(tjControl_iDeleteNoteResponse);

            tjControl.iHaveSearchResults += new EventHandler(tjControl_iHaveSearchResults);
            tjControl.iHaveNotesForDate += new SingleEventArgHandler<List<JournalNote>>(tjControl_iHaveNotesForDate);
            // Every child of stkMonths is cast to Expander and its Content to Calendar1, so any
            // other child type throws here, inside the constructor.
            foreach (Expander month in stkMonths.Children)
            {
                ((Calendar1)month.Content).DateSelected += Calendar1_DateSelected;
            }
        }

        /// <summary>
        /// Every clip created in this class goes through here so its save, delete and image preview
        /// actions reach this control and then the controller.
        /// </summary>
        private void SubscribeToNoteClipEvents(NoteClip clip)
        {
            clip.iNoteSaveClicked += new SingleEventArgHandler<JournalNote>(newClipAll_iNoteSaveClicked);
            clip.iNoteDeleteClicked += new SingleEventArgHandler<Guid>(clip_iNoteDeleteClicked);
            clip.iPreviewImage += new SingleEventArgHandler<Image>(clip_iPreviewImage);
        }

        private void CreateNewOrderNote(JournalNote note)
        {
            // Switches to the Order Notes tab even when the note is not an OrderNote, in which
            // case nothing is added.
            tbiOrderNotes.IsSelected = true;
            if (note is OrderNote)
            {
                OrderNote onote = note as OrderNote;

                // Only an exactly empty title is filled in; a null title is left as is. Example:
                // BuySell "Buy", Shares 100, SymbolText "ABC", Price 12.5 and Account "A1" give
                // "Buy 100 Shares of ABC @ 12.5 in account A1", while a null SymbolText leaves "of
                // @" with two spaces.
                if (onote.NoteTitle == string.Empty)
                {
                    onote.NoteTitle = string.Format("{0} {1} {2} of {3} @ {4} in account {5}", onote.BuySell, 
                        onote.Shares, "Shares", onote.SymbolText != null ? onote.SymbolText : "", 
                        onote.Price, onote.Account);
                }
                // Only this path passes true as the second NoteClip argument; every other clip in
                // this class uses false.
                NoteClip newClipOrder = new NoteClip(note, true);
                newClipOrder.Width = 470;
                newClipOrder.HorizontalAlignment = HorizontalAlignment.Left;

                SubscribeToNoteClipEvents(newClipOrder);

                stkOrderNotesInScroll.Children.Add(newClipOrder);
                // The clip is opened for editing after it is in the panel; it is saved only when
                // its save event reaches newClipAll_iNoteSaveClicked.
                newClipOrder.OpenMe();
            }
        }

        /// <summary>
        /// Uses the same panel layout as ReloadNotes but is fed from tjControl.searchResults, and
        /// each clip here gets the fixed 470 width and left alignment that ReloadNotes leaves at
        /// their defaults.
        /// </summary>
        private void ReloadNotesFromSearch()
        {
            stkAllNotesInScroll.Children.Clear();
            stkPreNotesInScroll.Children.Clear();
            stkPostNotesInScroll.Children.Clear();
            stkOrderNotesInScroll.Children.Clear();

            // The order count tests the runtime type OrderNote, while the placement below goes by
            // NoteCategory, so the header number and the Order panel's contents are computed
            // differently.
            int OrderCount = tjControl.searchResults.Where(r => r is OrderNote).ToList().Count;
            tbiOrderNotes.Header = string.Format("Order Notes ({0})", OrderCount);

            int preCount = tjControl.searchResults.Where(r => r.NoteCategory == noteCategory.PreMarket).ToList().Count;
            tbiPreNotes.Header = string.Format("Pre-Market ({0})", preCount);

            int postCount = tjControl.searchResults.Where(r => r.NoteCategory == noteCategory.PostMarket).ToList().Count;
            tbiPostNotes.Header = string.Format("Post Market ({0})", postCount);

            int allCount = tjControl.searchResults.Count;
            tbiAllNotes.Header = string.Format("All Notes ({0})", allCount);

            foreach (JournalNote item in tjControl.searchResults)
            {
                // Pre-market, post-market and order notes each get two separate NoteClip
                // instances, one for their own panel and one for All, because a WPF element can
                // have only one parent; any other category goes to All only.
                switch (item.NoteCategory)
                {
                    case noteCategory.PreMarket:
                        NoteClip newClipPre = new NoteClip(item, false);
                        newClipPre.Width = 470;
                        newClipPre.HorizontalAlignment = HorizontalAlignment.Left;

                        SubscribeToNoteClipEvents(newClipPre);
                        stkPreNotesInScroll.Children.Add(newClipPre);

                        NoteClip newClipAll = new NoteClip(item, false);
                        newClipAll.Width = 470;
                        newClipAll.HorizontalAlignment = HorizontalAlignment.Left;

                        SubscribeToNoteClipEvents(newClipAll);
                        stkAllNotesInScroll.Children.Add(newClipAll);
                        break;
                    case noteCategory.PostMarket:
                        NoteClip newClipPost = new NoteClip(item, false);
                        newClipPost.Width = 470;
                        newClipPost.HorizontalAlignment = HorizontalAlignment.Left;

                        SubscribeToNoteClipEvents(newClipPost);
                        stkPostNotesInScroll.Children.Add(newClipPost);

                        NoteClip newClipAll1 = new NoteClip(item, false);
                        newClipAll1.Width = 470;
                        newClipAll1.HorizontalAlignment = HorizontalAlignment.Left;

                        SubscribeToNoteClipEvents(newClipAll1);
                        stkAllNotesInScroll.Children.Add(newClipAll1);
                        break;
                    case noteCategory.OrderNote:
                        NoteClip newClipOrder = new NoteClip(item, false);
                        newClipOrder.Width = 470;
                        newClipOrder.HorizontalAlignment = HorizontalAlignment.Left;

                        SubscribeToNoteClipEvents(newClipOrder);
                        stkOrderNotesInScroll.Children.Add(newClipOrder);

                        NoteClip newClipAll2 = new NoteClip(item, false);
                        newClipAll2.Width = 470;
                        newClipAll2.HorizontalAlignment = HorizontalAlignment.Left;

                        SubscribeToNoteClipEvents(newClipAll2);
                        stkAllNotesInScroll.Children.Add(newClipAll2);
                        break;
                    default:
                        NoteClip clip = new NoteClip(item, false);
                        clip.Width = 470;
                        clip.HorizontalAlignment = HorizontalAlignment.Left;

                        SubscribeToNoteClipEvents(clip);
                        stkAllNotesInScroll.Children.Add(clip);
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds all four panels from scratch: byDate true takes tjControl.notesByDate, false
        /// takes tjControl.customerNotes.
        /// </summary>
        private void ReloadNotes(bool byDate)
        {
            stkAllNotesInScroll.Children.Clear();
            stkPreNotesInScroll.Children.Clear();
            stkPostNotesInScroll.Children.Clear();
            stkOrderNotesInScroll.Children.Clear();

            // The tab headers always count tjControl.customerNotes, even when byDate shows
            // notesByDate. For example, 5 customer notes with 2 pre-market give "All Notes (5)"
            // and "Pre-Market (2)" whatever date is shown.
            int OrderCount = tjControl.customerNotes.Where(r => r is OrderNote).ToList().Count;
            tbiOrderNotes.Header = string.Format("Order Notes ({0})", OrderCount);

            int preCount = tjControl.customerNotes.Where(r => r.NoteCategory == noteCategory.PreMarket).ToList().Count;
            tbiPreNotes.Header = string.Format("Pre-Market ({0})", preCount);

            int postCount = tjControl.customerNotes.Where(r => r.NoteCategory == noteCategory.PostMarket).ToList().Count;
            tbiPostNotes.Header = string.Format("Post Market ({0})", postCount);

            int allCount = tjControl.customerNotes.Count;
            tbiAllNotes.Header = string.Format("All Notes ({0})", allCount);

            if (tjControl != null)
            {
                if (byDate)
                {
                    // Placement follows the same rule as ReloadNotesFromSearch: the category's own
                    // panel plus All, or All alone for any other category.
                    foreach (JournalNote item in tjControl.notesByDate)
                    {
                        noteCategory nCat = item.NoteCategory;

                        switch (nCat)
                        {
                            case noteCategory.PreMarket:
                                NoteClip newClipPre = new NoteClip(item, false);
                                SubscribeToNoteClipEvents(newClipPre);
                                stkPreNotesInScroll.Children.Add(newClipPre);

                                NoteClip newClipAll = new NoteClip(item, false);
                                SubscribeToNoteClipEvents(newClipAll);
                                stkAllNotesInScroll.Children.Add(newClipAll);
                                break;
                            case noteCategory.PostMarket:
                                NoteClip newClipPost = new NoteClip(item, false);
                                SubscribeToNoteClipEvents(newClipPost);
                                stkPostNotesInScroll.Children.Add(newClipPost);

                                NoteClip newClipAll1 = new NoteClip(item, false);
                                SubscribeToNoteClipEvents(newClipAll1);
                                stkAllNotesInScroll.Children.Add(newClipAll1);
                                break;
                            case noteCategory.OrderNote:
                                NoteClip newClipOrder = new NoteClip(item, false);
                                SubscribeToNoteClipEvents(newClipOrder);
                                stkOrderNotesInScroll.Children.Add(newClipOrder);

                                NoteClip newClipAll2 = new NoteClip(item, false);
                                SubscribeToNoteClipEvents(newClipAll2);
                                stkAllNotesInScroll.Children.Add(newClipAll2);
                                break;
                            default:
                                NoteClip clip = new NoteClip(item, false);
                                SubscribeToNoteClipEvents(clip);
                                stkAllNotesInScroll.Children.Add(clip);
                                break;
                        }
                        
                    }
                    
                }
                else
                {
                    foreach (JournalNote item in tjControl.customerNotes)
                    {
                        switch (item.NoteCategory)
                        {
                            case noteCategory.PreMarket:
                                NoteClip newClipPre = new NoteClip(item, false);
                                SubscribeToNoteClipEvents(newClipPre);
                                stkPreNotesInScroll.Children.Add(newClipPre);

                                NoteClip newClipAll = new NoteClip(item, false);
                                SubscribeToNoteClipEvents(newClipAll);
                                stkAllNotesInScroll.Children.Add(newClipAll);
                                break;
                            case noteCategory.PostMarket:
                                NoteClip newClipPost = new NoteClip(item, false);
                                SubscribeToNoteClipEvents(newClipPost);
                                stkPostNotesInScroll.Children.Add(newClipPost);

                                NoteClip newClipAll1 = new NoteClip(item, false);
                                SubscribeToNoteClipEvents(newClipAll1);
                                stkAllNotesInScroll.Children.Add(newClipAll1);
                                break;
                            case noteCategory.OrderNote:
                                NoteClip newClipOrder = new NoteClip(item, false);
                                SubscribeToNoteClipEvents(newClipOrder);
                                stkOrderNotesInScroll.Children.Add(newClipOrder);

                                NoteClip newClipAll2 = new NoteClip(item, false);
                                SubscribeToNoteClipEvents(newClipAll2);
                                stkAllNotesInScroll.Children.Add(newClipAll2);
                                break;
                            default:
                                NoteClip clip = new NoteClip(item, false);
                                SubscribeToNoteClipEvents(clip);
                                stkAllNotesInScroll.Children.Add(clip);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each item's Selected event drives ChangeMonthBarForYear, so choosing a year moves every
        /// month calendar to that year.
        /// </summary>
        private void FillYearList()
        {
            // The range is inclusive: four entries, from the year before the current one to two
            // years after it.
            for (int i = DateTime.Now.Year - 1; i <= DateTime.Now.Year + 2; i++)
            {
                ComboBoxItem cbi = new ComboBoxItem();
                cbi.Content = i.ToString();
                cbi.Selected += new RoutedEventHandler(cbi_Selected);

                // Compares the years as text; only the current year's item is marked selected
                // here.
                if (i.ToString() == DateTime.Now.Year.ToString())
                {
                    cbi.IsSelected = true;
                }

                yearList.Add(cbi);
            }
            this.cmbYears.ItemsSource = yearList;
            // Index 1 is the second year in the range, the current year.
            this.cmbYears.SelectedItem = (ComboBoxItem)cmbYears.Items[1];
        }

        /// <summary>
        /// Points every month calendar at the first day of its month in the given year. Each header
        /// must begin with an English month name followed by a space or the end of the text, since
        /// it is parsed with "MMMM" and InvariantCulture. Example: year "2026" and a header
        /// starting "March" give monthNum 3 and strDate "3/1/2026", which is parsed as March 1,
        /// 2026.
        /// </summary>
        private void ChangeMonthBarForYear(string year)
        {
            foreach (Control item in this.stkMonths.Children)
            {
                // An exact type test, so subclasses of Expander are skipped.
                if (item.GetType() == typeof(Expander))
                {
                    Expander exp = item as Expander;
                    string fullMonth = exp.Header.ToString();
                    string[] strHArr = fullMonth.Split(' ');
                    string strHead = strHArr[0];
                    Calendar1 cal = (Calendar1)exp.Content;
                    int monthNum = DateTime.ParseExact(strHead, "MMMM", CultureInfo.InvariantCulture).Month;
                    string strDate = string.Format("{0}/1/{1}", monthNum, year);
                    cal.SelectedDate = DateTime.Parse(strDate, CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Expands the expander whose header starts with today's month name and selects today in
        /// its calendar. The month name comes from the current culture, unlike the invariant parse
        /// in ChangeMonthBarForYear, so the match depends on the headers using that culture's
        /// names.
        /// </summary>
        private void OpenTodaysCalendar()
        {
            try
            {
                DateTime today = DateTime.Now;
                string currMonth = today.ToString("MMMM");
                // Each child is cast to Expander; a cast failure is caught below and logged,
                // leaving no month opened.
                foreach (Expander item in stkMonths.Children)
                {
                    string strHeader = item.Header.ToString();
                    string[] strHArr = strHeader.Split(' ');
                    if (strHArr[0] == currMonth)
                    {
                        item.IsExpanded = true;

                        if (item.Content.GetType() == typeof(Calendar1))
                        {
                            Calendar1 cal = item.Content as Calendar1;
                            cal.SelectedDate = today;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void LoadSelectedDateNotes(DateTime date)
        {
            
        }

        /// <summary>
        /// The All panel is cleared first, and only a non-empty result list selects the All tab and
        /// rebuilds every panel; an empty result therefore leaves All blank and the other panels
        /// showing what they had.
        /// </summary>
        private void LoadSearchResults()
        {
            stkAllNotesInScroll.Children.Clear();
            if (tjControl.searchResults != null && tjControl.searchResults.Count >0)
            {
                tbiAllNotes.IsSelected = true;
                ReloadNotesFromSearch();
            }

            // Builds a summary of searchPop.aParms for the search box. For example, {"Symbol":
            // ["A","B"], "Cat": ["Pre"]} gives "{ Symbol : A,B Cat : Pre}"; the last value of each
            // key gets no trailing comma, and an empty aParms gives "{}".
            string strParms = "{";
            foreach (KeyValuePair<string, string[]> item in searchPop.aParms)
            {
                strParms += string.Format(" {0} : ", item.Key);
                for (int i = 0; i < item.Value.Count(); i++)
                {
                    if (i == item.Value.Count() - 1)
                    {
                        strParms += string.Format("{0}", item.Value[i]);
                    }
                    else
                    {
                        strParms += string.Format("{0},", item.Value[i]);
                    }
                }
            }

            strParms += "}";

            this.txtSearch.Text = strParms;

            // The popup is closed whether or not anything was found.
            if (grdMain.Children.Contains(searchPop))
            {
                grdMain.Children.Remove(searchPop);
            }
        }

        /// <summary>
        /// Returns one sized, left-aligned and subscribed clip per note, or an empty list for null
        /// input.
        /// </summary>
        private List<NoteClip> BuildNoteClipsForList(List<JournalNote> notes)
        {
            List<NoteClip> clips = new List<NoteClip>();
            if (notes != null)
            {
                foreach (JournalNote note in notes)
                {
                    NoteClip clip = new NoteClip(note, false);
                    clip.Width = 470;
                    clip.HorizontalAlignment = HorizontalAlignment.Left;

                    SubscribeToNoteClipEvents(clip);
                    clips.Add(clip);
                }
            }
            return clips;
        }

        /// <summary>
        /// A failed save leaves the panels, and the note being edited, as they are. Once saved,
        /// the view reloads from customerNotes and then switches to All Notes.
        /// </summary>
        private void SaveNotesHandler(bool success)
        {
            if (!success)
            {
                return;
            }
            ReloadNotes(false);
            // Each Order panel child is cast to NoteClip; any clip whose editor is still expanded
            // after the reload is closed.
            foreach (NoteClip clip in stkOrderNotesInScroll.Children)
            {
                if (clip.editExpanded)
                {
                    clip.CloseMe();
                }
            }
            tbiAllNotes.IsSelected = true;
        }

        /// <summary>
        /// Each preview builds a new 500 by 280 overlay on top of grdMain (ZIndex 10, spanning two
        /// rows and two columns); it is closed when its iShowImageDone event runs CloseImage.
        /// </summary>
        private void ShowImage(Image img)
        {
            try
            {
                imagePrev = new ShowImage(img);
                imagePrev.iShowImageDone += new SingleEventArgHandler<bool>(imagePrev_iShowImageDone);
                imagePrev.Height = 280;
                imagePrev.Width = 500;
                imagePrev.SetValue(Panel.ZIndexProperty, 10);
                imagePrev.SetValue(Grid.RowSpanProperty, 2);
                imagePrev.SetValue(Grid.ColumnSpanProperty, 2);
                grdMain.Children.Add(imagePrev);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void CloseImage()
        {
            try
            {
                // Removes only the first ShowImage found and leaves the loop at once, so the
                // changed Children collection is not enumerated further.
                foreach (UIElement element in this.grdMain.Children)
                {
                    if (element as ShowImage != null)
                    {
                        grdMain.Children.Remove(element);
                        break;
                    }
                } 
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        #region UI METHODS

        private void Calendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reads the first newly selected date from the event.
            LoadSelectedDateNotes((DateTime)e.AddedItems[0]);
        }

        private void cbi_Selected(object sender, RoutedEventArgs e)
        {
            ComboBoxItem cbi = sender as ComboBoxItem;
            // Content holds the year as text, set by FillYearList, and is passed on without
            // parsing.
            ChangeMonthBarForYear(cbi.Content.ToString());
        }

        private void btn_AddEntry_Click(object sender, RoutedEventArgs e)
        {
            Button btnClick = sender as Button;
            // Walks up from the button through a StackPanel and a Grid to the TabItem; any other
            // nesting makes one of these casts throw.
            Grid stkParent = (Grid)((StackPanel)btnClick.Parent).Parent;
            TabItem tbiParent = (TabItem)stkParent.Parent;


            // The new note is only shown; nothing reaches the controller until the clip's save
            // event goes through newClipAll_iNoteSaveClicked.
            JournalNote note = new JournalNote();
            note.NoteDate = DateTime.Now;

            // Tab names are matched by substring in the order All, Pre, Post, so a name containing
            // none of them adds nothing.
            if (tbiParent.Name.Contains("All"))
            {
                note.NoteCategory = noteCategory.AllNotes;
                NoteClip clip = new NoteClip(note, false);
                SubscribeToNoteClipEvents(clip);
                clip.OpenMe();
                stkAllNotesInScroll.Children.Add(clip);
            }
            else if (tbiParent.Name.Contains("Pre"))
            {
                note.NoteCategory = noteCategory.PreMarket;
                NoteClip clip = new NoteClip(note, false);
                SubscribeToNoteClipEvents(clip);
                clip.OpenMe();
                stkPreNotesInScroll.Children.Add(clip);
            }
            else if (tbiParent.Name.Contains("Post"))
            {
                note.NoteCategory = noteCategory.PostMarket;

                NoteClip clip = new NoteClip(note, false);
                SubscribeToNoteClipEvents(clip);
                clip.OpenMe();
                stkPostNotesInScroll.Children.Add(clip);
            }
        }

        /// <summary>
        /// Works as an accordion: the opened expander gets the highlight brush and white text, and
        /// any other open expander in stkMonths is collapsed and reset to the plain brush with
        /// black text, so one month stays open.
        /// </summary>
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            Expander exp = sender as Expander;
            BrushConverter bc = new BrushConverter();
            exp.Background = (Brush)bc.ConvertFromString("#FF6880E2");
            exp.Foreground = new SolidColorBrush(Colors.White);

            foreach (Control item in this.stkMonths.Children)
            {
                if (item.GetType() == typeof(Expander))
                {
                    Expander expander = item as Expander;
                    if (expander!= exp && expander.IsExpanded)
                    {
                        expander.IsExpanded = false;
                        expander.Background = (Brush)bc.ConvertFromString("#FFABACB4");
                        expander.Foreground = new SolidColorBrush(Colors.Black);
                    }
                }
            }
        }

        private void txtSearch_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The popup is reused, and it is added to grdMain only when it is not already a child,
            // since one element cannot be added twice; the cancel handler is attached again on
            // each click.
            if (searchPop == null)
            {
                searchPop = new SearchNotes();
            }
            this.searchPop.Height = 200;
            this.searchPop.Width = 450;
            searchPop.iSearchCancelled += new EventHandler(searchPop_iSearchCancelled);
            searchPop.SetValue(Panel.ZIndexProperty, 10);
            searchPop.SetValue(Grid.RowSpanProperty, 2);
            searchPop.SetValue(Grid.ColumnSpanProperty, 2);

            if (!grdMain.Children.Contains(searchPop))
            {
                grdMain.Children.Add(searchPop);
            }
        }

        private void Calendar1_DateSelected(object sender, EventArgs e)
        {
            Calendar1 cal = sender as Calendar1;
            DateTime date = cal.SelectedDate;

            try
            {
                // The notes for that date come back through iHaveNotesForDate, which rebuilds the
                // panels from notesByDate.
                tjControl.LoadCustomerNotesByDate(date);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        #endregion

        private void DeleteNoteHandler(object sender)
        {
            // Removes the clicked clip from whichever StackPanel holds it right away, then asks
            // the controller to delete by NoteID; its twin clip in the other panel stays until a
            // successful delete response triggers a reload.
            if (sender is NoteClip)
            {
                NoteClip clip = sender as NoteClip;
                StackPanel prtStack = clip.Parent as StackPanel;
                prtStack.Children.Remove(clip);
                tjControl.DeleteNote(clip.myType.NoteID);
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
    
        }

        private void tbiNotes_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void tbiOrderNotes_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
        }

        private void btnClearSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clears the search text and shows tjControl.customerNotes again; the controller's
                // searchResults are left as they are.
                txtSearch.Text = "";
                ReloadNotes(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
