/*
 * Adapts a WPF Window to IHostForm by forwarding position, size, focus, visibility, window state
 * and dispatcher calls to that window. DPI is fixed at 96, and TopLevel always reads true while
 * ignoring writes.
 */
using System;
using System.Windows;

using ValreNex.OptionNavigator.Models.DataProvider;

namespace ValreNex.OptionNavigator.Client.OEControl
{
	public class WPFHostAbstractor : IHostForm
	{
		public WPFHostAbstractor( Window window )
		{
			m_window = window;
		}

		#region IHostForm Members

		public float DpiX
		{
			get { return 96; }   //WPF always uses 96 dpi
		}

		public float DpiY
		{
			get { return 96; }   //WPF always uses 96 dpi
		}

		public int Left
		{
			// Position and size are truncated from double to int. Height and Width use the Actual
			// values, which stay zero until the window has been laid out.
			get { return ( int )m_window.Left; }
		}

		public int Top
		{
			get { return ( int )m_window.Top; }
		}

		public int Height
		{
			get { return ( int )m_window.ActualHeight; }
		}

		public int Width
		{
			get { return ( int )m_window.ActualWidth; }
		}

		public bool TopMost
		{
			get
			{
				return m_window.Topmost;
			}
			set
			{
				m_window.Topmost = value;
			}
		}

		public bool Enabled
		{
			get
			{
				return m_window.IsEnabled;
			}
			set
			{
				m_window.IsEnabled = value;
			}
		}

		public bool ContainsFocus
		{
			// IsFocused refers to the window element itself, so this is false while a child
			// control holds focus.
			get { return m_window.IsFocused; }
		}

		public bool TopLevel
		{
			get { return true; }
			set { }
		}

		public bool Visible
		{
			get
			{
				return m_window.IsVisible;
			}
			set
			{
				// False hides the window with Hidden rather than Collapsed.
				m_window.Visibility = ( value == true ) ? Visibility.Visible : Visibility.Hidden;
			}
		}

		public bool IsMinimized
		{
			get
			{
				if ( m_window.WindowState != System.Windows.WindowState.Minimized )
					return false;

				return true;
			}
		}

		public void DoBeginInvoke( Delegate method, params object[] args )
		{
			// The call runs asynchronously on the window's dispatcher thread, and this method
			// returns immediately.
			m_window.Dispatcher.BeginInvoke( method, args );					//DoBeginInvoke is meant to replace Control.BeginInvoke ( now we call invoke on control's dispatcher )
		}

		public void Activate()
		{
			m_window.Activate();
		}

		public bool Focus()
		{
			return m_window.Focus();
		}

		public void BringToFront()
		{
			// Setting Topmost and then clearing it raises the window above the others without
			// leaving it pinned on top.
			m_window.Topmost = true;
			m_window.Topmost = false;
		}

		public void RestoreFromMinimized()
		{
			// This always restores to Normal, even if the window was maximized before it was
			// minimized.
			m_window.WindowState = WindowState.Normal;
		}
		#endregion

		private Window m_window;
	}
}
