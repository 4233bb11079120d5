using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.Resources
{
	// Describes a visual applet
	public class EmployeeApplet : VisualApplet
	{
		//================================================================
		// Constructors
		//================================================================
		public EmployeeApplet() : base()
		{
		}
	}
}
