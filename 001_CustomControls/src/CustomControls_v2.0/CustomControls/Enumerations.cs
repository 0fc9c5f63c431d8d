/*
 * Declares the two highlight looks an XSButton can switch between.
 */
namespace CustomControls
{
	public enum Highlight
	{
		Diffuse,
		Elliptical
	}
}
