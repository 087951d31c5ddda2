/*
 * Lists two framework versions, 1.0 and 1.1, as enum values.
 */
namespace Compatibility
{
	#region Framework version
	internal enum FrameworkVersion 
	{
		FrameworkVersion1_0,
		FrameworkVersion1_1
	}
	#endregion
}
