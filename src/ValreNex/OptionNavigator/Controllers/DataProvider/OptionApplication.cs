/*
 * Implements IOptionApplication by forwarding journal notes, key-value storage, logging, server
 * selection and lifecycle calls to the data service given to the constructor, cast to
 * IOptionApplication. Event accessors attach handlers directly to the service's events, so
 * notifications such as saved or deleted notes are raised by the service, not here. Construction
 * also creates a trace listener that receives this instance and registers it with Log. Only
 * StreamBitmapSource does its own work, encoding an image into memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.OptionNavigator.CoreResources;
using ValreNex.Journal.Models;
using ValreNex.OptionNavigator.Models.DataProvider;

namespace ValreNex.OptionNavigator.Controllers.DataProvider
{
	public class OptionApplication : IOptionApplication
	{
		#region Private Fields
		IOptionDataSvc _svc;
		IOptionApplication _optionApplication;
		private ONTraceListener _traceListener;
		#endregion

		#region constructors

		public OptionApplication( IOptionDataSvc svc )
		{
			_svc = svc;
			// The cast uses as, so this is null when the service does not implement
			// IOptionApplication; every forwarding member then throws NullReferenceException.
			_optionApplication = _svc as IOptionApplication;
			_traceListener = new ONTraceListener(this);
			// The listener is created with this instance and registered before any member can be
			// called.
			Log.AddListener(_traceListener);
		}

		#endregion // constructors

		#region IOptionApplication Members

		public event Action<List<JournalNote>> JournalNotesRetrieved
		{
			add { _optionApplication.JournalNotesRetrieved += value; }
			remove { _optionApplication.JournalNotesRetrieved -= value; }
		}
		

		public event Action<Guid> JournalNoteDeleted
		{
			add { _optionApplication.JournalNoteDeleted += value; }
			remove { _optionApplication.JournalNoteDeleted -= value; }
		}

		public event Action<Guid> JournalNoteSaved
		{
			add { _optionApplication.JournalNoteSaved += value; }
			remove { _optionApplication.JournalNoteSaved -= value; }
		}

		public bool StreamingOn
		{
			get { return _optionApplication.StreamingOn; }
		}

		public event EventHandler ShutdownRequest
		{
			add
			{
				_optionApplication.ShutdownRequest += value;
			}
			remove
			{
				_optionApplication.ShutdownRequest -= value;
			}
		}

		public void AppLoaded()
		{
			_optionApplication.AppLoaded();
		}

		public void AppUnloaded()
		{
			_optionApplication.AppUnloaded();
		}

		public void UnregisterWithSalmon()
		{
			_optionApplication.UnregisterWithSalmon();
		}

		public string GetKeyValue( string key )
		{
			return _optionApplication.GetKeyValue( key );
		}

		public void DeleteKeyValue( string key )
		{
			_optionApplication.DeleteKeyValue( key );
		}

		public void SetKeyValue( string key, string value )
		{
			_optionApplication.SetKeyValue( key, value );
		}

		public void LogString( string theString )
		{
			_optionApplication.LogString( theString );
		}

		/// <summary>
		/// Both get and set go to the service with no copy kept here, so each get returns the
		/// service's current value.
		/// </summary>
		public string CurrentServer
		{
			get
			{
				return _optionApplication.CurrentServer;
			}

			set
			{
				_optionApplication.CurrentServer = value;
			}
		}

		public void SaveJournalNote( JournalNote note )
		{
			_optionApplication.SaveJournalNote( note );
		}

		public void DeleteJournalNote( Guid guid )
		{
			_optionApplication.DeleteJournalNote( guid );
		}

		public void LoadNotes( DateTime dateStart, DateTime dateEnd )
		{
			_optionApplication.LoadNotes( dateStart, dateEnd );
		}
		public event Action<OrderNote> OrderNoteRetrieved
		{
			add { _optionApplication.OrderNoteRetrieved += value; }
			remove { _optionApplication.OrderNoteRetrieved -= value; }
		}

		public void LoadNoteByOrderId( Guid orderId )
		{
			_optionApplication.LoadNoteByOrderId( orderId );
		}

		/// <summary>
		/// The bitmap encoded into a new stream; the caller owns it and must dispose it.
		/// </summary>
		public Stream StreamBitmapSource( BitmapSource source, BitmapEncoder encoder )
		{
			MemoryStream stream = new MemoryStream();
			// The frame is added to the caller's encoder, whose type decides the image format, and
			// the encoder keeps holding that frame after the call.
			encoder.Frames.Add( BitmapFrame.Create( source ) );
			encoder.Save( stream );
			// Rewinds after Save so a reader starts at the first byte; left at the end, the first
			// read would return nothing.
			stream.Position = 0;
			return stream;
		}

		#endregion // IOptionApplication Members



	}
}
