using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace SynoDor {
	/// <summary>
	/// Square side thumb; starts with the data-bound style, which SetRegularStyle later
	/// replaces.
	/// </summary>
	class ResizingThumbSquare : Thumb {
		public ResizingThumbSquare(Cursor cursor) {
			Width = AppConstants.SquareThumbWidth;
			Height = AppConstants.SquareThumbWidth;
			Cursor = cursor;

			Style = FindResource("ResizingThumbSquareDataBound") as System.Windows.Style;
		}
	}
}
