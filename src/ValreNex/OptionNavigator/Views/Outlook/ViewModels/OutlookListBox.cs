using System;
using System.Linq;
using System.Windows.Controls;

namespace ValreNex.OptionNavigator.Views.Outlook.ViewModels
{
    #region OutlookListBox

    /// <summary>
    /// OutlookListBox is a subclass of ListBox
    /// </summary>
    class OutlookListBox : ListBox
    {
        #region Fields
        /// <summary>
        /// currentHeight = the current height of the control.
        /// </summary>
        private double currentHeight;

        /// <summary>
        /// currentWidth = the current width of the control.
        /// </summary>
        private double currentWidth;

        /// <summary>
        /// expandedHeight = the expanded height of the control.
        /// </summary>
        private double expandedHeight;

        /// <summary>
        /// expandedWidth = the expanded width of the control.
        /// </summary>
        private double expandedWidth;

        /// <summary>
        /// isExpanded = bool that determines if control is currently expanded
        /// </summary>
        private Boolean isExpanded;

        #endregion Fields

        #region Properties


        public double AnimationHeight { get; set; }

        public double ExpandedHeight
        {
            get { return expandedHeight; }
            set { expandedHeight = value; }
        }

        public double ExpandedWidth
        {
            get { return expandedWidth; }
            set { expandedWidth = value; }
        }

        /// <summary>
        /// Bool to get/set if control is expanded or not.
        /// </summary>
        public Boolean IsExpanded
        {
            get { return isExpanded; }
            set { isExpanded = value; }
        }

        #endregion Properties

        #region Public Methods
        /// <summary>
        /// Method will update expandedHeight based on the number of
        /// CheckBoxes in the control.
        /// </summary>
        public double UpdateDesiredHeight()
        {
            // Estimates the height needed to show every item, assuming all items are CheckBoxes of
            // the first one's height plus 20 padding.
            currentHeight = ActualHeight;
            if (Items.Count > 0)
            {
                CheckBox cb = (CheckBox)Items[0];
                if (cb.ActualHeight > 0)
                {
                    // E.g. 5 items of 18 high give 5 * 18 + 20 = 110.
                    expandedHeight = (this.Items.Count * cb.ActualHeight) + 20;
                }
                else
                {
                    // Before layout ActualHeight is 0, so one line height is estimated from font
                    // size times line spacing, rounded up.
                    double originalHeight = Math.Ceiling(FontSize * FontFamily.LineSpacing);
                    expandedHeight = (this.Items.Count * originalHeight) + 20;
                }

            }
            else
            {
                // An empty list collapses to zero height.
                expandedHeight = 0;
            }
            return expandedHeight;
        }

        /// <summary>
        /// Method that will calculate the desiredWidth of OutlookListBox
        /// </summary>
        public double UpdateDesiredWidth()
        {
            // Estimates width from the longest label at about 10 per character plus 5, e.g. "Iron
            // Condor" (11 chars) gives 115. Every item must be a CheckBox with non-null Content.
            currentWidth = ActualWidth;
            expandedWidth = 0;
            if (Items.Count > 0)
            {
                foreach (CheckBox cb in this.Items)
                {
                    int x = cb.Content.ToString().Length * 10 + 5;
                    expandedWidth = Math.Max(expandedWidth, x);
                }
            }

            return expandedWidth;
        }
        #endregion Public Methods

    }
    #endregion OutlookListBox

}
