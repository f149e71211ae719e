/*
 * A WPF text box doubles as its own caption: when empty it shows the label text in italic grey,
 * otherwise the user's text in normal style. m_bEditMode records which of the two is showing.
 * m_bNoUpdate is raised around every write of the label so the TextChanged handler skips it. Typed
 * and pasted input first clears the placeholder, and in edit mode is checked against the optional
 * numeric mask. Losing focus normalises numeric text to two decimals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using ValreNex.OptionNavigator.CoreResources;


namespace ValreNex.OptionNavigator.Views.ProbabilityCalculator
{
    /// <summary>
    /// Interaction logic for LabelEditControl.xaml
    /// </summary>
    public partial class LabelEditControl : UserControl
    {
        /// <summary>
        /// Decimal and Currency are treated the same in all checks here: both restrict input to
        /// numbers and read unusable text as "0".
        /// </summary>
        public enum MaskType {None, Decimal, Currency};

        private string m_strLabel = "";
        private string m_strText = "";
        /// <summary>
        /// True while the box holds user text; false while it shows the placeholder label.
        /// </summary>
        private bool m_bEditMode = false;
        private bool m_bNoUpdate = false;
        /// <summary>
        /// Reentry guard, because the selection reset in the selection handler raises
        /// SelectionChanged again.
        /// </summary>
        private bool m_bNoSelect = false;
        public event TextChangedEventHandler TextChanged;
        public MaskType Mask = MaskType.None;
        public LabelEditControl()
        {
            InitializeComponent();
            // In the designer, shows the empty label placeholder.
            if ( DesignerProperties.GetIsInDesignMode(this))
            {
                Text = "";
                Label = m_strLabel;
            }
            // Pasted text does not arrive through PreviewTextInput, so it needs its own handler.
            DataObject.AddPastingHandler(d_txtInput, d_txtInput_Paste);
        }

        public string Label
        {
            set
            {
                m_strLabel = value;
                // The label is written into the box only while the box is empty.
                if (d_txtInput.Text.Length == 0)
                {
                    try
                    {
                        m_bNoUpdate = true;
                        SetToLabelStyle();
                        d_txtInput.Text = m_strLabel;
                    }
                    finally
                    {
                        m_bNoUpdate = false;
                    }
                }
            }
            get
            {
                return m_strLabel;
            }
        }

        public string Text
        {
            set
            {
                m_strText = value;
                // An empty value switches the box back to showing the label.
                if (m_strText.Length > 0)
                {
                    SetToTextStyle();
                    d_txtInput.Text = m_strText;
                }
                else
                {
                    try
                    {
                        m_bNoUpdate = true;
                        SetToLabelStyle();
                        d_txtInput.Text = m_strLabel;
                    }
                    finally
                    {
                        m_bNoUpdate = false;
                    }
                }
            }

            get
            {
                // With a numeric mask, empty or unparseable text reads as "0", so "abc" gives "0";
                // otherwise the stored text is returned unchanged.
                if ( (Mask == MaskType.Decimal) || (Mask == MaskType.Currency) )
                {
                    decimal tmp = new decimal(0);
                    if (m_strText.Length == 0 || !Decimal.TryParse(m_strText, out tmp))
                        return "0";
                }
                return m_strText;
            }
        }

        private void SetToLabelStyle()
        {
            m_bEditMode = false;
            d_txtInput.FontStyle = FontStyles.Italic;
            d_txtInput.Foreground = SystemColors.ControlDarkBrush;
        }

        private void SetToTextStyle()
        {
            m_bEditMode = true;
            d_txtInput.FontStyle = FontStyles.Normal;
            d_txtInput.FontWeight = FontWeights.Normal;
            d_txtInput.Foreground = SystemColors.WindowTextBrush;
        }

        private bool ValidateInput(string input)
        {
            // With no mask, every input is accepted.
            bool bIsValid = (Mask == MaskType.None);
            if ((Mask == MaskType.Decimal) || (Mask == MaskType.Currency))
            {
                // The anchored alternatives allow up to 10 integer digits and up to 5 decimals, as
                // in "12.", "12", "12.345" or ".5"; "12345678901" has 11 digits and matches none
                // of them.
                string rule = "(^\\d{1,10}\\.$)|(^\\d{1,10}$)|(^\\d{1,10}\\.\\d{1,5}$)|(^\\.\\d{1,5}$)|(\\.)";
                string txt = d_txtInput.Text;
                // Checks the text as it would read after the input replaces the current selection.
                // For example, "12" with the caret at the end and "." typed gives "12.". Only the
                // None mask accepts any input.
                txt = txt.Remove(d_txtInput.SelectionStart, d_txtInput.SelectionLength).Insert(d_txtInput.SelectionStart, input);
                if (Regex.IsMatch(txt, rule))
                    bIsValid = true;
            }
            return bIsValid;
        }

        private void d_txtInput_Paste(object sender, DataObjectPastingEventArgs e)
        {
            try
            {
                string pastedText = e.DataObject.GetData(typeof(string)) as string;
                if ((pastedText != null) && ValidateInput(pastedText))
                {
                    // Pasting over the placeholder clears it first, with updates suppressed, so
                    // the pasted text replaces the label instead of being inserted into it.
                    if (!m_bEditMode)
                    {
                        try
                        {
                            m_bNoUpdate = true;
                            d_txtInput.Text = "";
                        }
                        finally
                        {
                            m_bNoUpdate = false;
                        }
                        SetToTextStyle();
                    }
                }
                else
                    e.CancelCommand();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_txtInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_bNoUpdate)
                return;
            try
            {
                // Non-empty text is stored; emptying the box puts the label back. TextChanged is
                // raised in both cases.
                if (d_txtInput.Text.Length > 0)
                {
                    SetToTextStyle();
                    m_strText = d_txtInput.Text;
                }
                else
                {
                    try
                    {
                        m_bNoUpdate = true;
                        SetToLabelStyle();
                        d_txtInput.Text = m_strLabel;
                    }
                    finally
                    {
                        m_bNoUpdate = false;
                    }
                }
                if (TextChanged != null)
                    TextChanged(this, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_txtInput_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                if (m_bNoUpdate)
                    return;
                // In label mode the placeholder is cleared before the typed character lands, so
                // that character becomes the whole text. In edit mode the character is checked
                // against the mask and dropped by setting Handled.
                if (!m_bEditMode)
                {
                    try
                    {
                        m_bNoUpdate = true;
                        d_txtInput.Text = "";
                    }
                    finally
                    {
                        m_bNoUpdate = false;
                    }
                    SetToTextStyle();
                }
                else
                {
                    if (!ValidateInput(e.Text))
                        e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_txtInput_SelectionChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // While the label shows, the caret is held at the start with nothing selected, so
                // no part of the placeholder gets selected.
                if (!m_bEditMode && !m_bNoSelect)
                {
                    m_bNoSelect = true;
                    d_txtInput.SelectionStart = 0;
                    d_txtInput.SelectionLength = 0;
                    m_bNoSelect = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_txtInput_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Selects all the text and marks the event handled so the default word selection
                // does not run.
                d_txtInput.SelectionStart = 0;
                d_txtInput.SelectionLength = d_txtInput.Text.Length;
                e.Handled = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void d_txtInput_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                if ((Mask == MaskType.Decimal) || (Mask == MaskType.Currency))
                {
                    decimal dTmp = new decimal(0);
                    // Numeric masks replace empty or unparseable text with "0" and then reformat
                    // it with F2, so 12.5 becomes "12.50". Each write runs the TextChanged
                    // handler, which stores the new text.
                    if (d_txtInput.Text.Length == 0 || !Decimal.TryParse(d_txtInput.Text, out dTmp))
                        d_txtInput.Text = "0";
                    d_txtInput.Text = d_txtInput.Text.SafeParseDecimal(-1).ToString("F2");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
