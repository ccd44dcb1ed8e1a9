using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Neurotec.ActivationWizard.Controls
{
	/// <summary>
	/// A grid column whose cells show a whole number as a percentage bar and any other value as
	/// plain text.
	/// </summary>
	public class DataGridViewPercentageColumn : DataGridViewColumn
	{
		#region Constructors

		public DataGridViewPercentageColumn()
			: base(new DataGridViewPercentageCell())
		{
		}

		#endregion
	}

	/// <summary>
	/// A text cell that draws a bar when its value is a number from 0 to 100.
	/// </summary>
	public class DataGridViewPercentageCell : DataGridViewTextBoxCell
	{
		#region Protected methods

		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
			DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
			DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			int percent;
			if (value == null || !int.TryParse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out percent))
			{
				base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText,
					cellStyle, advancedBorderStyle, paintParts);
				return;
			}

			// Background and borders as usual, the text is drawn over the bar below.
			base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText,
				cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);

			var bounds = new Rectangle(cellBounds.X + 2, cellBounds.Y + 2, cellBounds.Width - 5, cellBounds.Height - 5);
			graphics.FillRectangle(Brushes.LightGreen, bounds.X, bounds.Y, bounds.Width * percent / 100, bounds.Height);
			graphics.DrawRectangle(Pens.Gray, bounds);
			TextRenderer.DrawText(graphics, percent + "%", cellStyle.Font, bounds, Color.Black,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}

		#endregion
	}
}
