namespace CrazyCalc.Properties
{
	/// <summary>
	/// Ресурсы игры.
	/// </summary>
	internal class Resources
	{
		private static System.Resources.ResourceManager resourceMan;
		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (null == resourceMan)
					resourceMan = new System.Resources.ResourceManager("CrazyCalc.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}
		internal static System.Drawing.Bitmap frog
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("frog"); }
		}
	}
}
