using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Media.Imaging;
using ValreNex.OptionNavigator.Models.DataProvider;
using ValreNex.OptionNavigator.Models.MarketClasses.Options;
using ValreNex.OptionNavigator.Views.Chain;
using ValreNex.OptionNavigator.Views.OrderControls;
using ValreNex.Utility.InstrumentLib;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.Journal.Models;
using ValreNex.Journal.Views;
using ValreNex.Journal.Controllers;
using System.Windows.Threading;
using ValreNex.OptionNavigator.CoreResources.EventHelpers;

namespace ValreNex.OptionNavigator.Client.OEControl
{
  /// <summary>
  /// The manager is there to wire journal controller events with the server.
  /// </summary>
  class JournalMgr : IDisposable
  {
    ValreNex.Journal.Views.Journal m_journalView;  //A handle to the view.
    JournalController m_journalController;          //Controller handle.
    IOptionApplication m_optionApplication;         //Handle to model/application
    Boolean m_bDisposed = false;                    //tracking to Query disposal
    Dispatcher m_dispatcher;                        //UI thread dispatcher.

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="journal">The journal view.</param>
    /// <param name="application">The option application.</param>
    /// <param name="dispatcher">The UI thread dispatcher.</param>
    public JournalMgr(ValreNex.Journal.Views.Journal journal, IOptionApplication application, Dispatcher dispatcher)
    {
      this.m_optionApplication = application;
      this.m_journalController = journal.tjControl; //give me the controller handle
      this.m_journalView = journal; //keep the view reference.
      this.m_dispatcher = dispatcher;
      
      //wire upwards from application layer to the UI
      m_optionApplication.JournalNoteDeleted += new Action<Guid>(m_optionApplication_JournalNoteDeleted);
      m_optionApplication.JournalNoteSaved += new Action<Guid>(m_optionApplication_JournalNoteSaved);
      m_optionApplication.JournalNotesRetrieved += new Action<List<JournalNote>>(m_optionApplication_JournalNotesRetrieved);

      //these are the controller's requests, serviced by the application layer.
      m_journalController.oJournalSaveNote += new SingleEventArgHandler<JournalNote>(m_journalController_oJournalSaveNote);
      m_journalController.oJournalDeleteNote += new SingleEventArgHandler<Guid>(m_journalController_oJournalDeleteNote);
      m_journalController.oJournalRequestNotesByDate += new SingleEventArgHandler<DateTime>(m_journalController_oJournalRequestNotesByDate);
      m_journalController.oJournalRequestAllNotes += new EventHandler(m_journalController_oJournalRequestAllNotes);
      m_journalController.oJournalRequestUiElementForImage += new SingleEventArgHandler<System.IO.Stream>(m_journalController_oJournalRequestUiElementForImage);
      //call to get things started.
      new SingleEventArgHandler<DateTime>(m_journalController_oJournalRequestNotesByDate).BeginInvoke(this, new SingleEventArg<DateTime>(DateTime.Now), null, null);

    }

    public void Dispose()
    {
      if (!m_bDisposed)
      {
        m_bDisposed = true;
        m_optionApplication.JournalNoteSaved -= new Action<Guid>(m_optionApplication_JournalNoteSaved);
        m_optionApplication.JournalNoteDeleted -= new Action<Guid>(m_optionApplication_JournalNoteDeleted);
        m_optionApplication.JournalNotesRetrieved -= new Action<List<JournalNote>>(m_optionApplication_JournalNotesRetrieved);
        m_journalController.oJournalDeleteNote -= new SingleEventArgHandler<Guid>(m_journalController_oJournalDeleteNote);
        m_journalController.oJournalSaveNote -= new SingleEventArgHandler<JournalNote>(m_journalController_oJournalSaveNote);
        m_journalController.oJournalRequestNotesByDate -= new SingleEventArgHandler<DateTime>(m_journalController_oJournalRequestNotesByDate);     
        m_journalController.oJournalRequestAllNotes -= new EventHandler(m_journalController_oJournalRequestAllNotes);
        m_journalController.oJournalRequestUiElementForImage -= new SingleEventArgHandler<System.IO.Stream>(m_journalController_oJournalRequestUiElementForImage);
      }
    }

    /// <summary>
    /// Event is fired from JournalController To be serviced by 
    /// IOptionApplication which triggers a load of the desired notes.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void m_journalController_oJournalRequestNotesByDate(object sender, SingleEventArg<DateTime> e)
    {
      try
      {
        m_optionApplication.LoadNotes(e.ArgumentT, e.ArgumentT);
      }
      catch (Exception ex)
      {
        //The call has failed. We need to let the UI know what happened.
        m_journalController.RequestNotesByDateCallback(new List<JournalNote>(), false);
        Log.Error(ex);
      }
    }

    /// <summary>
    /// The controller's search asks for every saved note; they come back as notes loaded.
    /// </summary>
    void m_journalController_oJournalRequestAllNotes(object sender, EventArgs e)
    {
      try
      {
        m_optionApplication.LoadNotes(DateTime.MinValue, DateTime.MaxValue);
      }
      catch (Exception ex)
      {
        m_journalController.RequestNotesByDateCallback(new List<JournalNote>(), false);
        Log.Error(ex);
      }
    }

    void m_journalController_oJournalDeleteNote(object sender, SingleEventArg<Guid> e)
    {
      try
      {
        m_optionApplication.DeleteJournalNote(e.ArgumentT);
      }
      catch (Exception ex)
      {
        //The call has failed. We need to let the UI know what happened.
        m_journalController.DeleteNoteCallback(e.ArgumentT, false);
        Log.Error(ex);
      }
    }

    void m_journalController_oJournalSaveNote(object sender, SingleEventArg<JournalNote> e)
    {
      try
      {
        //this needs to work with the UI thread.
        m_dispatcher.BeginInvoke(new SingleEventArgHandler<JournalNote>(OnSaveNote),this,e);
      }
      catch (Exception ex)
      {
        //The call Dispatch call has failed. We need to let the UI know what happened.
        m_journalController.SaveNoteCallback(e.ArgumentT.NoteID, false);
        Log.Error(ex);
      }         
    }

    void m_journalController_oJournalRequestUiElementForImage(object sender, SingleEventArg<System.IO.Stream> e)
    {
      try
      {
        //this needs to work with the UI thread.
        m_dispatcher.BeginInvoke(new SingleEventArgHandler<System.IO.Stream>(OnRequestUIElement), this, e);
      }
      catch (Exception ex)
      {
        //The call Dispatch call has failed. We need to let the UI know what happened.
        Log.Error(ex);
      }
    }

    #region UI Thread
    //--- on UI Thread
    void OnRequestUIElement(object sender, SingleEventArg<System.IO.Stream> e)
    {
      try
      {
        e.ArgumentT.Seek(0, SeekOrigin.Begin);
        BinaryFormatter bf = new BinaryFormatter();
        OrderNew order = (OrderNew) bf.Deserialize(e.ArgumentT);
        OrderEditorControl editor = new OrderEditorControl();
        editor.SetOrder(order, null, order.LastModifiedTime);
        m_journalController.UIElementForImageCallback(editor);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }


    /// <summary>
    /// Recevie Notes Call. This is from the server layer.
    /// Call back to the journal controller so that the UI knows that I service it.
    /// </summary>
    /// <param name="obj">List of notes from the query</param>
    void m_optionApplication_JournalNotesRetrieved(List<JournalNote> obj)
    {
      try
      {
        m_dispatcher.BeginInvoke(new ValreNex.OptionNavigator.CoreResources.EventHelpers.SingleEventArgHandler<List<JournalNote>>(OnNotesLoaded),this,new ValreNex.OptionNavigator.CoreResources.EventHelpers.SingleEventArg<List<JournalNote>>(obj));
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    void m_optionApplication_JournalNoteSaved(Guid obj)
    {
      try
      {
        m_journalController.SaveNoteCallback(obj, true);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    void m_optionApplication_JournalNoteDeleted(Guid obj)
    {
      try 
      {
        m_journalController.DeleteNoteCallback(obj, true);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    void OnNotesLoaded(object sender, ValreNex.OptionNavigator.CoreResources.EventHelpers.SingleEventArg<List<JournalNote>> e)
    {
      try
      {
        //We need to convert the image data into an actual JPEG image.
        foreach (JournalNote note in e.ArgumentT)
        {
          if (note.ImageData != null)
          {
            JpegBitmapDecoder jd = new JpegBitmapDecoder(note.ImageData, BitmapCreateOptions.None, BitmapCacheOption.None);
            if (jd.Frames.Count > 0)
            {
              Object o = jd.Frames[0];
              BitmapFrame frame = (BitmapFrame)o;
              note.ImageSource = frame;
            }
          }
        }

        m_journalController.RequestNotesByDateCallback(e.ArgumentT, false);
      }
      catch(Exception ex)
      {
        Log.Error(ex);
      }
    }

    void OnSaveNote(object sender, SingleEventArg<JournalNote> e)
    {
      try
      {
        //we need to serialize our data source so that we can 
        //ship this to the server to 
        if (e.ArgumentT.ImageSource != null)
        {
          BitmapFrame frame = BitmapFrame.Create(e.ArgumentT.ImageSource);
          Stream stream = new MemoryStream();
          JpegBitmapEncoder encoder = new JpegBitmapEncoder();
          encoder.Frames.Add(frame);
          encoder.Save(stream);
          e.ArgumentT.ImageData = stream;
        }

        m_optionApplication.SaveJournalNote(e.ArgumentT);
      } 
      catch (Exception ex)
      {
        m_journalController.SaveNoteCallback(e.ArgumentT.NoteID, false);
        Log.Error(ex);
      }
    }

    #endregion
  }
}
