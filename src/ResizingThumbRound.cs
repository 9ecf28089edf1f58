/*
 * Round handle sized from AppConstants.RoundThumbWidth, taking the given cursor and the
 * ResizingThumbRound style.
 */
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace SynoDor {
	class ResizingThumbRound : Thumb {
		public ResizingThumbRound(Cursor cursor) {
			Width = AppConstants.RoundThumbWidth;
			Height = AppConstants.RoundThumbWidth;
			Cursor = cursor;

			Style = FindResource("ResizingThumbRound") as System.Windows.Style;
		}
	}
}
