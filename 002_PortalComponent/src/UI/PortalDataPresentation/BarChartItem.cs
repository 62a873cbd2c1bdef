/*
 * Holds one bar of a chart: a text label, which defaults to "Label", and an ArrayList of values
 * that starts empty. The two-argument constructor keeps the list reference it is given.
 */
using System.Collections;

namespace PortalComponent.UI.PortalDataPresentation
{
	public class BarChartItem : PortalComponentBase
	{
		private string mLabel = "Label";
		public string Label
		{
			get
			{
				return mLabel;
			}
			set
			{
				mLabel = value;
			}
		}

		private ArrayList mValue = new ArrayList();
		public ArrayList Value
		{
			get
			{
				return mValue;
			}
			set
			{
				mValue = value;
			}
		}
		
		public BarChartItem()
		{
		}
		public BarChartItem(string pBarLabel, ArrayList pBarValue)
		{
			mLabel		= pBarLabel;
			mValue		= pBarValue;
		}

	}
}
