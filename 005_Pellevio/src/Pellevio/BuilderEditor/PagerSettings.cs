using System;
using System.ComponentModel;

namespace Pellevio.BuilderEditor
{
    #region PagerSettings

    /// <summary>
    /// Settings of the pager that moves through the records, one record a page.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class PagerSettings : Settings
    {
        [DefaultValue(true)]
        [NotifyParentProperty(true)]
        [Category("Behavior")]
        [Description("Whether to show the pager when paging is allowed.")]
        public bool Visible
        {
            get
            {
                object obj = ViewState["Visible"];
                // A missing entry means the value was never set, so the default true applies and
                // nothing is stored until a value is assigned.
                return obj == null || (bool)obj;
            }
            set
            {
                ViewState["Visible"] = value;
            }
        }

        [DefaultValue(BuilderEditorPagerButtons.PreviousNext)]
        [NotifyParentProperty(true)]
        [Category("Appearance")]
        [Description("Buttons the pager shows.")]
        public BuilderEditorPagerButtons Mode
        {
            get
            {
                object obj = ViewState["Mode"];
                // The fallback must equal the DefaultValue attribute, or the designer would
                // persist or drop the value wrongly.
                return (obj == null) ? BuilderEditorPagerButtons.PreviousNext : (BuilderEditorPagerButtons)obj;
            }
            set
            {
                ViewState["Mode"] = value;
            }
        }
    }
    #endregion
}
