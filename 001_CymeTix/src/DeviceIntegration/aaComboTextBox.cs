using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ArchestraEditorFramework;





namespace DeviceIntegration
{
	/// <summary>
	/// Combo box bound to an object attribute through ArchestraEditorFramework.
	/// </summary>
	public class aaComboTextBox : System.Windows.Forms.ComboBox, IaaControl
	{
		#region Class Member Declarations
		public string[] m_SGAttributeArray;
		public string   m_SGAttributeEnumList;
		public string[] m_SGAttributeEnumArray;

        private const char DILIMITER = ',';

	    protected bool m_bCASEnabled = true;

		protected bool   m_bEditorEnabled;
		protected string m_Attribute;
		protected string m_Property;
		protected string m_PropertyReadOnly;
	
		protected E_AACONTROLSTYLE m_eControlStyle = (E_AACONTROLSTYLE)7;

		protected aaBaseEditorForm m_ParentForm;

		protected bool m_bSetData;
		protected bool m_bDirty;
		protected bool m_bDataChange;
		protected bool m_bChanged;

		protected bool m_showBrowserOverride;
        protected bool m_bResetingBadData;

		private System.ComponentModel.IContainer components;
		internal System.Windows.Forms.ToolTip m_ToolTip;
		#endregion

		#region Class Members
		/// <summary>
		/// Occurs after the control has been initialized with values from the objects
		///  it represents.
		///  <seealso cref='IaaControl.Initialize'/>
		/// </summary>
		[Category("Archestra")]
		public event InitializedEventHandler Initialized;

		/// <summary>
		/// Occurs whenever the control has received a data change event for an attribute
		/// it is subscribed to.
		/// </summary>
		[Category("Archestra")]
		public event DataChangedEventHandler DataChanged;

		/// <summary>
		/// Occurs when the ParentForm implementing the control has applied all the data
		/// change to the underlyingobjects the control may represent.
		/// </summary>
		[Category("Archestra")]
		public event AppliedEventHandler Applied;
		#endregion

		#region Methods
		/// <summary>
		/// Raises the Initialized event.
		/// </summary>
		/// <param name="e">EventArgs that contains the event data.</param>
		protected virtual void OnInitialized(System.EventArgs e)
		{
			if (Initialized != null)
			{
				Initialized(this, e);
			}
		}

		/// <summary>
		/// Raises the DataChanged event.
		/// </summary>
		/// <param name="e">EventArgs that contains the event data.</param>
		protected virtual void OnDataChanged(DataChangeEventArgs e)
		{
			if (DataChanged != null)
			{
				DataChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the Applied event.
		/// </summary>
		/// <param name="e">EventArgs that contains the event data.</param>
		protected virtual void OnApplied(System.EventArgs e)
		{
			if (Applied != null)
			{
				Applied(this, e);
			}
		}

		/// <summary>
		/// Reads the scan-group attribute lists and the scan-mode enum from the parent form.
		/// Returns false only when no ScanGroup value is available. m_SGAttributeArray is left
		/// unchanged when _SGAttributes is null or empty.
		/// </summary>
		private  bool GetControlData()
		{
			bool status=true;

			String sSGAttributes;
			String sSGAttributesEnum;
			String sSGAttributePhraseIds;
			String sSGDictionary;

			int iScanGroup = -1;
			int i;
			String sAttributeGrp;
			sAttributeGrp="";

            //Get the value of ScanGroup
			Array ValScanGroup=m_ParentForm.GetData("ScanGroup", "value") as Array;

			if (ValScanGroup==null)
			{
				status=false;
				sAttributeGrp="S.";
			}
			else 
			{
				foreach(object oValScanGroup in ValScanGroup)
				{
					sAttributeGrp = oValScanGroup.ToString();
					if (sAttributeGrp == "") break;

					sAttributeGrp += ".";
					break;
				}
			}

			// The group prefix worked out above is discarded here, so every lookup below uses the
			// bare names such as "_SGAttributes".
			sAttributeGrp = "";

			//Get the case attributes.
			sSGAttributes 		= m_ParentForm.GetData(sAttributeGrp+"_SGAttributes", 		m_Property) as String;
			sSGAttributesEnum 	= m_ParentForm.GetData(sAttributeGrp+"_SGAttributesEnum", 	m_Property) as String;
			sSGAttributePhraseIds= m_ParentForm.GetData(sAttributeGrp+"_SGHeaderPhraseIds",	m_Property) as String;
			sSGDictionary		= m_ParentForm.GetData(sAttributeGrp+"_SGDictionary",		m_Property) as String;
			
			Array ValScanModeEnum  = m_ParentForm.GetData(sAttributeGrp+"_ScanModeEnum",   "value") as Array;
			// GetData returning null or a non-array throws here, and the exception propagates to
			// the caller.
			int iMax=ValScanModeEnum.GetUpperBound(0);
			// Sized from the upper bound and indexed with the source index, so a nonzero lower
			// bound leaves the low slots null. For bounds 0..3 this gives four entries.
			m_SGAttributeEnumArray = new string[iMax + 1];
			for(i=ValScanModeEnum.GetLowerBound(0); i <= iMax ;i++)
			{
				m_SGAttributeEnumArray[i] = Convert.ToString(ValScanModeEnum.GetValue(i));
			}

			// now set the property sheet attributes

			if (sSGAttributes != null && sSGAttributes.Length>0) 
				iScanGroup = sSGAttributes.Split(DILIMITER).Length;

			// A comma-separated list "a,b,c" becomes three entries. Initialize later reads index
			// 2, so fewer than three entries throws there.
			if (sSGAttributes != null && sSGAttributes.Length>0) 
				m_SGAttributeArray = sSGAttributes.Split(DILIMITER);

			return status;
		}
		#endregion

		#region IaaControl Members
		/// <summary>
		/// Any failure during setup is logged and swallowed, and Initialized is still raised
		/// afterwards.
		/// </summary>
		void IaaControl.Initialize(aaBaseEditorForm ParentForm)
		{
			try
			{
				// start aaTagAttribute specific code	
				m_Property = "value";
				m_PropertyReadOnly = "valuereadonly";

				m_ParentForm = ParentForm;
				GetControlData();  // populate m_SGAttributeArray, m_SGAttributeEnumArray

				//
				// this is where we define which attribute column
				// is changed
				//
				m_Attribute = m_SGAttributeArray[2];
					

				// end of aaTagAttribute specific code

				// Subscribe for the value of our attribute
				if (m_ParentForm != null &&
					m_Attribute != null && m_Attribute != "")
				{
					IaaControl ixoCtrl = this;
					// Both the value and the read-only flag are subscribed, so DataChange receives
					// both kinds of update.
					m_ParentForm.SubscribeData(ixoCtrl, m_Attribute, m_Property);
					m_ParentForm.SubscribeData(ixoCtrl, m_Attribute, m_PropertyReadOnly);
					m_ToolTip.SetToolTip(this, m_Attribute);
				}
			}
			catch (Exception exc)
			{
				if (m_ParentForm != null)
 				{
					m_ParentForm.LogException(exc);
				}
			}

			try
			{
				EventArgs args = new EventArgs();
				OnInitialized(args);
			}
			catch (Exception exc)
			{
				if (m_ParentForm != null)
				{
					m_ParentForm.LogException(exc);
				}
			}
		}

		/// <summary>
		/// Handles a framework update for a subscribed attribute. A null SubItem is treated as
		/// "value".
		/// </summary>
		void IaaControl.DataChange(object sItem, object SubItem, object sVal)
		{
			// Set for the whole update so the Text assignments below are not counted as user edits
			// in OnTextChanged or saved by SaveData.
			m_bDataChange = true;
			try
			{
				string prop = null;
				if (SubItem == null)
				{
					prop = "value";
				}
				else
				{
					prop = Convert.ToString(SubItem).ToLower();
				}

				// Check for changes to the attribute we are subscribed for
				// and update our form.
				if (prop == m_Property)
				{
					if(sVal != null) 
					{
						// The text is only assigned when it differs, which avoids a redundant
						// TextChanged and moving the caret.
						if(this.Text != Convert.ToString(sVal))
						{
							this.Text=Convert.ToString(sVal);
						}
					}
					else
					{
						this.Text = "";
					}

				}
				else if (prop == m_PropertyReadOnly)
				{
					// The read-only flag is ignored when the form is read-only or the editor has
					// disabled the control. A null flag disables the control, the same as true.
					if (!m_ParentForm.ReadOnly && m_bEditorEnabled)
					{
						if(sVal != null)
						{
							if(Convert.ToBoolean(sVal) == true)
							{
								// m_bCASEnabled blocks later Enabled sets, so the editor cannot
								// re-enable an attribute that is read-only.
								m_bCASEnabled = false;
								base.Enabled =  false;
							}
							else
							{
								m_bCASEnabled = true;
								base.Enabled =  true;
							}
						}
						else
						{
							m_bCASEnabled = false;
							base.Enabled =  false;
						}
					}
				}
			}
			catch (Exception exc)
			{
				if (m_ParentForm != null)
				{
					m_ParentForm.LogException(exc);
				}
			}
			m_bDataChange = false;

			try
			{
				DataChangeEventArgs args = new DataChangeEventArgs(sItem, SubItem, sVal);
				OnDataChanged(args);
			}
			catch (Exception exc)
			{
				if (m_ParentForm != null)
				{
					m_ParentForm.LogException(exc);
				}
			}
		}


		/// <summary>
		/// Saves pending edits with bMarkDirty false, because the form is already applying. A
		/// disabled control skips both the save and the Applied event.
		/// </summary>
		void IaaControl.Apply()
		{
			try
			{
				// Returns before raising Applied, so listeners get no Applied event from a
				// disabled control.
				if(!this.Enabled)
					return;

				// This tells us that we have changes that needs to be applied
				if (m_bDirty)
				{
					SaveData(false, false);
				}
			}
			catch (Exception exc)
			{
				if (m_ParentForm != null)
				{
					m_ParentForm.LogException(exc);
				}
			}

			try
			{
				EventArgs args = new EventArgs();
				OnApplied(args);
			}
			catch (Exception exc)
			{
				if (m_ParentForm != null)
				{
					m_ParentForm.LogException(exc);
				}
			}
		}

		void IaaControl.EditorLoaded()
		{
		}

		E_AACONTROLSTYLE IaaControl.GetControlStyle()
		{
			return m_eControlStyle;
		}

		string IaaControl.GetName()
		{
			return Name;
		}

		void IaaControl.SetReadOnly()
		{
			base.Enabled = false;
		}

		void IaaControl.Close()
		{
			// Remove the tooltip from the control
			if (m_ParentForm != null)
			{
				m_ToolTip.SetToolTip(this, null);
			}

			m_ParentForm = null;
		}
		#endregion

		/// <summary>
		/// Gets or Sets the Attribute this control is subscribed to.
		/// NOTE: If the control is initialized using IaaControl.Initialize the Attribute
		/// value will be overwritten by the Initialize method with the Attribute on the
		/// parent form.
		/// </summary>
		[Category("Archestra"), DefaultValue("")]
		public string Attribute
		{
			get
			{
				return m_Attribute;
			}

			set
			{
				try
				{
					IaaControl ixoCtrl = this;

					// Drops the subscriptions for the old attribute before switching, so updates
					// for it no longer arrive here.
					if (m_Attribute != null && m_Attribute != "" && m_ParentForm != null)
					{
						m_ParentForm.UnsubscribeData(ixoCtrl, m_Attribute, m_Property);
						m_ParentForm.UnsubscribeData(ixoCtrl, m_Attribute, m_PropertyReadOnly);
						
					}

					m_ToolTip.SetToolTip(this, null);

					m_Attribute = value;

					// If we set a new attribute, clear all our flags
					m_bDirty = false;
					m_bChanged = false;

					// Subscribe for the value of the new attribute
					if (m_Attribute != null && m_Attribute != "" && m_ParentForm != null)
					{
						m_ParentForm.SubscribeData(ixoCtrl, m_Attribute, m_Property);
						m_ParentForm.SubscribeData(ixoCtrl, m_Attribute, m_PropertyReadOnly);
						m_ToolTip.SetToolTip(this, m_Attribute);
					}
				}
				catch (Exception exc)
				{
					if (m_ParentForm != null)
					{
						m_ParentForm.LogException(exc);
					}
				}
			}
		}

		/// <summary>
		/// Gets the allowed control style(s) for the control. This can be either
		/// BasicAttributes or FrameworkAttributes or both.
		/// </summary>
		[Category("Archestra"), DefaultValue((E_AACONTROLSTYLE)7)]
		public E_AACONTROLSTYLE ControlStyle
		{
			get
			{
				return m_eControlStyle;
			}
			set
			{
				m_eControlStyle = value;
			}
		}

		/// <summary>
		/// Ensures that the Enabled property cannot be set if the selected tagAttribute is
		/// not editable.
		/// See DataChange for the setting of m_bCASEnabled.
		/// </summary>
		public new bool Enabled
		{
			get
			{
				return base.Enabled;
			}	
			// Enable requests are dropped while the form is read-only or while the attribute
			// itself is read-only (m_bCASEnabled false).
			set
			{
				// If a parentform is available, and it is in readonly mode 
				// we shouldn't enable the text box.
				if (m_ParentForm != null && 
					m_ParentForm.ReadOnly)
					return;

				if(m_bCASEnabled)
				{
					// Remembers the editor's wish separately, so DataChange can tell a control the
					// editor disabled apart from one disabled by the attribute.
					m_bEditorEnabled = value;
					base.Enabled= value;
				}
			}
		}

		#region Windows Form Designer generated code

		public aaComboTextBox(): base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			try { BackColor = Color.Transparent; } catch (ArgumentException) { } // Mono's ComboBox refuses it
			m_bEditorEnabled = this.Enabled;

			m_ToolTip    = new System.Windows.Forms.ToolTip();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);

			//Remvoe our event handlers so the form will be free for garbage
			//collection
			Initialized        = null;
			DataChanged        = null;
			Applied            = null;
			ReturnKeyPressed   = null;
			EscapeKeyPressed   = null;
		}

		/// <summary>
		/// Writes Text to the attribute only for an unsaved user edit, and never while a save or an
		/// incoming data change is in progress. bResetFocusOnError checks the form error code after
		/// the write.
		/// </summary>
		protected void SaveData(bool bMarkDirty, bool bResetFocusOnError)
		{
			// if we have a form to save to and if we have an attribute that we are want to save 
			// and the form isn't already in the middle of a save or a dataChange and we havn't
			// saved the current value
			if (m_Attribute != null && m_Attribute != "" &&
				m_ParentForm != null &&
				m_ParentForm.EditorReady &&
				!m_bSetData && m_bChanged && !m_bDataChange)
			{
				// Guards against re-entry. Focus changes or dialogs raised during SetData can fire
				// Validated or Leave, which call back into SaveData.
				m_bSetData = true;
				try
				{
					String sTextSaved = this.Text;
					

					// save the value
					m_ParentForm.SetData(m_Attribute, m_Property, this.Text);
					
					

					// Without the error check, the edit is treated as committed.
					if (bResetFocusOnError)
					{
						object oError = m_ParentForm.GetData("beo:ErrorCode"); // see @aaBaseEditorForm.GetData
						Boolean bError = Convert.ToBoolean(oError);
						if (bError)
						{
							// Suppresses OnTextChanged while the text is restored, so the restore
							// does not count as a new edit.
							m_bResetingBadData = true;
							try
							{
								// we had a bad value, so set the text back to what it was before
								this.Text = sTextSaved;
								// then set focus back onto the control
								Select();
								this.Focus();
								// and select the text.
								this.SelectAll();
							}
							catch (Exception exc)
							{
								if (m_ParentForm != null)
								{
									m_ParentForm.LogException(exc);
								}
							}
							m_bResetingBadData = false;
						}
						else
						{
							// we got no error, so mark it saved/committed
							if (bMarkDirty)
							{
								m_ParentForm.MarkDirty();
							}
							// m_bDirty and m_bChanged stay set on error, so a later Leave,
							// Validated or Apply tries the save again.
							m_bDirty = false;
							m_bChanged = false;						}
					}
					else
					{
						// we got no error, so mark it saved/committed
						if (bMarkDirty)
						{
							m_ParentForm.MarkDirty();
						}
						m_bDirty = false;
						m_bChanged = false;
					}
				}
				catch (Exception exc)
				{
					if (m_ParentForm != null)
					{
						m_ParentForm.LogException(exc);
					}
				}
				// Cleared even after an exception, so later saves are not blocked.
				m_bSetData = false;
			}
		}


		private void InitializeComponent()
		{
		}
		#endregion

		#region aaControl Events
		//these are one of our special symbol input/keypress events
		[Category("Archestra")]
		public event ReturnKeyPressedEventHandler ReturnKeyPressed;

		/// <summary>
		/// Occurs whenever the user presses a key and we have control over the reaction
		/// to that keypress.
		/// </summary>
		public event EscapeKeyPressedEventHandler EscapeKeyPressed;

		/// <summary>
		/// Raises the ReturnKeyPressed event.
		/// </summary>
		/// <param name="e">EventArgs that contains the event data.</param>
		protected virtual void OnReturnKeyPressed(System.EventArgs e)
		{
			if (this.Enabled)
			{
				// save the current value, but since if we display something
				// that Validates the control (e.g. a Dialog or MessageBox) we will 
				// get a Validated event which will try to save the value.  So we 
				// tell it not to save the focus on error, because we are going to handle that
				// here after we return (we don't want to save twice).
				SaveData(true, true);
			}

			if (ReturnKeyPressed != null)
			{
				ReturnKeyPressed(this, e);
			}
		}

		/// <summary>
		/// Raises the EscapeKeyPressed event.
		/// </summary>
		/// <param name="e">EventArgs that contains the event data.</param>
		protected virtual void OnEscapeKeyPressed(System.EventArgs e)
		{
			if (this.Enabled)
			{
				// Prevents the restore below from being flagged as a user edit.
				m_bDataChange = true;
				try
				{
					// Restore the value currently held by the attribute
					string oldSelection = Convert.ToString(m_ParentForm.GetData(m_Attribute,m_Property));
					if (this.Text != oldSelection) 
					{
						this.Text = oldSelection;
						m_bDirty=false;
						m_bChanged=false;
						// Moves the caret to the start and leaves no text selected.
						this.Select(0, 0);
					}
				}
				catch (Exception exc)
				{
					if (m_ParentForm != null)
					{
						m_ParentForm.LogException(exc);
					}
				}
				m_bDataChange = false;
			}

			if (EscapeKeyPressed != null)
			{
				EscapeKeyPressed(this, e);
			}
		}
		#endregion aaControl Events

		#region Win32 Event Overrides
		/// <summary>
		/// Return and Escape are handled here rather than in OnKeyDown because the dialog would
		/// otherwise consume them. The base call still runs, so the form's default and cancel
		/// buttons also react.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			try
			{
				if (keyData == Keys.Return)
				{
					EventArgs args = new EventArgs();
					OnReturnKeyPressed(args);
				}

				if (keyData == Keys.Escape)
				{
					EventArgs args = new EventArgs();
					OnEscapeKeyPressed(args);
				}
			}
			catch (Exception exc)
			{
				if (m_ParentForm != null)
				{
					m_ParentForm.LogException(exc);
				}
			}
			return base.ProcessDialogKey(keyData);
		}
    
		/// <summary>
		/// Handles the KeyDown event to determine if the user has request us
		/// to run the Browser for this Parameter.
		/// </summary>
		/// <param name="e">A KeyEventArgs that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			try
			{
				if (e.Alt && 
					e.KeyCode == Keys.N &&
					this.Enabled &&
					m_Attribute != null && m_Attribute != "" &&
					m_ParentForm != null)
				{
					try {
						string type = Convert.ToString(m_ParentForm.GetData(m_Attribute, "type"));
						if (type != null)
						{
							type = type.ToLower();
							// The browser is offered only for reference-typed attributes ("8" or
							// "mxreferencetype"), unless m_showBrowserOverride is set.
							if (type == "8" || type == "mxreferencetype" || m_showBrowserOverride)
							{
								//We have the reference browse, so run it!
								object browseObj = m_ParentForm.GetData("beo:AttributeBrowser", this.Text);
								String browse = Convert.ToString(browseObj);
								// An empty result means the browser was cancelled, so the text is
								// left untouched.
								if (browse != null && browse != "")
								{
									this.Text = browse;
									SaveData(true, true);
									Select();
									this.Focus();
								}
							}
						}
					}
					catch (Exception exc)
					{
						if (m_ParentForm != null)
						{
							m_ParentForm.LogException(exc);
						}
					}
				}
			}
			catch (Exception exc)
			{
				if (m_ParentForm != null)
				{
					m_ParentForm.LogException(exc);
				}
			}

			base.OnKeyDown(e);
		}

		// we want to apply changes when we lose focus it that is possible
		/// <summary>
		/// Handles the Validated event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnValidated(System.EventArgs e)
		{
			try
			{
				if (this.Enabled)
				{
					SaveData(true, true);
				}
			}
			catch (Exception exc)
			{
				if (m_ParentForm != null)
				{
					m_ParentForm.LogException(exc);
				}
			}

			base.OnValidated(e);
		}

		/// <summary>
		/// Handles the Leave event
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnLeave(System.EventArgs e)
		{
			// The base handler runs first, then the save, so a save that reselects the control on
			// error runs after the leave has completed.
			base.OnLeave(e);

			// Clicking on a MessageBox or Dialog seems to stress the environment enough
			// to keep us from receiving the Lost Focus event
			// so we will just apply if we have a change, then we don't worry about it later.
			try
			{
				if (this.Enabled)
				{
					SaveData(true, true);
				}
			}
			catch (Exception exc)
			{
				if (m_ParentForm != null)
				{
					m_ParentForm.LogException(exc);
				}
			}
		}

		/// <summary>
		/// Override handler so we can say it has been modified.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnTextChanged(System.EventArgs e)
		{
			try
			{
				// Only user typing counts as an edit. Updates from DataChange, Escape or an error
				// reset, or before the editor is ready, are ignored.
				if (this.Enabled && (m_ParentForm != null) && m_ParentForm.EditorReady && !m_bDataChange && !m_bResetingBadData)
				{
					// we changed something, so say it was changed and needs to be saved
					m_ParentForm.MarkDirty();
					m_bDirty = true;
					m_bChanged = true;
				}
			}
			catch (Exception exc)
			{
				if (m_ParentForm != null)
				{
					m_ParentForm.LogException(exc);
				}
			}

			base.OnTextChanged(e);
		}
		#endregion
	}
}
