/*
 * Names two control events: selected-index change and item check.
 */
namespace Compatibility
{
    #region ControlWrapper event continuation criteria
    internal enum ControlEvent 
    {        
        SelectedIndexChanged,
        ItemCheck        
    }
    #endregion
}
