using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pellevio.BuilderEditor
{
    #region BaseBuilderEditor

    /// <summary>
    /// Base of the BuilderEditor control: its rows and its item templates, as the designer edits
    /// them. Outside namespace Pellevio.BuilderEditor the name BuilderEditor means the namespace,
    /// so code there takes the control as this type.
    /// </summary>
    [ParseChildren(true)]
    [PersistChildren(false)]
    public abstract class BaseBuilderEditor : WebControl, INamingContainer
    {
        private BuilderEditorRowCollection rows;
        private ITemplate addItemTemplate;
        private ITemplate editItemTemplate;
        private ITemplate readOnlyItemTemplate;

        /// <summary>
        /// There is no setter: the designer writes the rows as inner markup of the tag, and the
        /// parser fills this same collection in place.
        /// </summary>
        [Category("Data")]
        [Description("The fields of the record and the template controls that show and edit them.")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [MergableProperty(false)]
        public virtual BuilderEditorRowCollection Rows
        {
            get
            {
                // Created on first read, so Rows is never null for callers.
                if (rows == null)
                    rows = new BuilderEditorRowCollection();
                return rows;
            }
        }

        /// <summary>
        /// Hidden from the property grid. TemplateContainer makes Container in the template's
        /// binding expressions a BuilderEditorItem.
        /// </summary>
        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(BuilderEditorItem))]
        public virtual ITemplate AddItemTemplate
        {
            get { return addItemTemplate; }
            set { addItemTemplate = value; }
        }

        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(BuilderEditorItem))]
        public virtual ITemplate EditItemTemplate
        {
            get { return editItemTemplate; }
            set { editItemTemplate = value; }
        }

        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(BuilderEditorItem))]
        public virtual ITemplate ReadOnlyItemTemplate
        {
            get { return readOnlyItemTemplate; }
            set { readOnlyItemTemplate = value; }
        }
    }
    #endregion
}
