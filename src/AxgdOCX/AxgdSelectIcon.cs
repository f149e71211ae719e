/*
 * Wraps an ActiveX icon-selection control for Windows Forms through AxHost, which creates the COM
 * object from the class id. Once AxHost attaches the control's interface to ocx, the properties
 * and UserControl_Click forward to it, and each throws InvalidActiveXStateException while ocx is
 * null. Events flow the other way. CreateSink connects an AxgdSelectIconEventMulticaster to the
 * control's event interface, and its callbacks call the internal Raise methods, which fire the
 * managed Changed, DropDown and ClickEvent events with the wrapper as sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace AxgdOCX
{
    [AxHost.ClsidAttribute("{a2212f24-77a1-4e2a-bffd-ba70057b75d6}")]
    [DesignTimeVisibleAttribute(true)]
    [DefaultEvent("Changed")]
    public class AxgdSelectIcon : AxHost
    {
        /// <summary>
        /// Interface to the hosted COM object, null until AttachInterfaces succeeds; every member
        /// checks it before forwarding.
        /// </summary>
        private torteRex._gdSelectIcon  ocx = null;
        /// <summary>
        /// The string passed to AxHost is the same class id as the attribute, telling the base
        /// which COM class to create.
        /// </summary>
        public AxgdSelectIcon() : 
                base("a2212f24-77a1-4e2a-bffd-ba70057b75d6")
        {
        }

        /// <summary>
        /// Hidden from designer serialization, so the value exists only in the running control and
        /// is not written into form code; the object is handed to and from the COM control
        /// unchanged.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(1745027073)]
        public virtual System.Object Icon
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Icon", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Icon;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Icon", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Icon = value;
            }
        }

        /// <summary>
        /// Forwards to the COM control's own Enabled; Control already has an Enabled member, so the
        /// COM one is reached under this name.
        /// </summary>
        [DispId(1745027072)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool CtlEnabled
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CtlEnabled", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Enabled;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CtlEnabled", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Enabled = value;
            }
        }
        /// <summary>
        /// Receives the COM event callbacks; created in CreateSink.
        /// </summary>
        private AxgdSelectIconEventMulticaster eventMulticaster = null;
        /// <summary>
        /// Connection handle from CreateSink that DetachSink disconnects; it stays null if
        /// connecting failed.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        public event System.EventHandler Changed;
        public event System.EventHandler DropDown;
        /// <summary>
        /// Named ClickEvent because Control already defines Click; raised when the COM control
        /// reports its Click event.
        /// </summary>
        public event System.EventHandler ClickEvent;

        [DispId(1745027084)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Object Ascii
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Ascii", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Ascii;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Ascii", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Ascii = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(1745027083)]
        public virtual bool AllowCustom
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AllowCustom", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AllowCustom;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AllowCustom", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AllowCustom = value;
            }
        }

        /// <summary>
        /// Read-only, since only the getter of the control's MaxIndex is forwarded.
        /// </summary>
        [DispId(1745027082)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int MaxIndex
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("MaxIndex", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MaxIndex;
            }
        }

        /// <summary>
        /// Calls the COM control's method of the same name directly, with the same null-ocx check
        /// as the properties.
        /// </summary>
        public virtual void UserControl_Click()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("UserControl_Click", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.UserControl_Click();
        }

        /// <summary>
        /// Hooks the multicaster to the control's event interface so COM callbacks reach the
        /// managed events; it uses ocx, so AttachInterfaces must already have set it. Any failure
        /// is caught, and the managed events are then never raised.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxgdSelectIconEventMulticaster(this);
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(torteRex.__gdSelectIcon));
            }
            catch (System.Exception e)
            {
            }
        }

        protected override void DetachSink()
        {
            try
            {
                // If CreateSink failed, cookie is null and the exception from this call is caught
                // here.
                this.cookie.Disconnect();
            }
            catch (System.Exception ex)
            {
            }
        }

        protected override void AttachInterfaces()
        {
            try
            {
                // Casts the created COM object to its interface; if this fails the exception is
                // caught and ocx stays null, so later member calls throw
                // InvalidActiveXStateException.
                this.ocx = ((torteRex._gdSelectIcon)(this.GetOcx()));
            }
            catch (System.Exception e)
            {
            }
        }

        /// <summary>
        /// Raises the <see cref="Changed"/> event.
        /// </summary>
        internal void RaiseOnChanged(object sender, EventArgs e)
        {
            // With no subscribers the delegate is null and nothing is invoked; the same holds for
            // the other two Raise methods.
            if (Changed != null)
                Changed(sender, e);
        }
        /// <summary>
        /// Raises the <see cref="DropDown"/> event.
        /// </summary>
        internal void RaiseOnDropDown(object sender, EventArgs e)
        {
            if (DropDown != null)
                DropDown(sender, e);
        }
        /// <summary>
        /// Raises the <see cref="ClickEvent"/> event.
        /// </summary>
        internal void RaiseOnClickEvent(object sender, EventArgs e)
        {
            if (ClickEvent != null)
                ClickEvent(sender, e);
        }

    }

    /// <summary>
    /// With no generated class interface, COM sees this object only through the event interface it
    /// implements.
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class AxgdSelectIconEventMulticaster : torteRex.__gdSelectIcon
    {
        private AxgdSelectIcon parent;
        public AxgdSelectIconEventMulticaster(AxgdSelectIcon parent)
        {
            // Kept so each callback raises the event on the wrapper that created this multicaster.
            this.parent = parent;
        }

        /// <summary>
        /// Raises the <see cref="Changed"/> event for the <see cref="AxgdSelectIcon"/>
        /// </summary>
        public virtual void Changed()
        {
            // Each callback passes the wrapper, not the multicaster, as sender, so handlers see
            // the control they subscribed to.
            EventArgs e = new EventArgs();
            parent.RaiseOnChanged(parent, e);
        }

        /// <summary>
        /// Raises the <see cref="DropDown"/> event for the <see cref="AxgdSelectIcon"/>
        /// </summary>
        public virtual void DropDown()
        {
            EventArgs e = new EventArgs();
            parent.RaiseOnDropDown(parent, e);
        }

        /// <summary>
        /// Raises the <see cref="ClickEvent"/> event for the <see cref="AxgdSelectIcon"/>
        /// </summary>
        public virtual void Click()
        {
            EventArgs e = new EventArgs();
            parent.RaiseOnClickEvent(parent, e);
        }
    }
}
