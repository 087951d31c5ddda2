using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pellevio.BuilderEditor
{
    #region BuilderEditorItem

    /// <summary>
    /// The row of the control that holds the template of the current mode. It is the naming
    /// container of the template's controls, and the Container of its data-binding expressions.
    /// </summary>
    public class BuilderEditorItem : TableRow, INamingContainer, IDataItemContainer
    {
        private readonly BuilderEditorItemType itemType;
        private readonly object dataItem;

        public BuilderEditorItem(BuilderEditorItemType itemType, object dataItem)
        {
            this.itemType = itemType;
            this.dataItem = dataItem;
        }

        public BuilderEditorItemType ItemType
        {
            get { return itemType; }
        }

        /// <summary>
        /// The record being shown; null in add mode and when the item is rebuilt on a postback.
        /// </summary>
        public object DataItem
        {
            get { return dataItem; }
        }

        int IDataItemContainer.DataItemIndex
        {
            get { return 0; }
        }

        int IDataItemContainer.DisplayIndex
        {
            get { return 0; }
        }
    }
    #endregion
}
