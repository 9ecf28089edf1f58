/*
 * Points every data-capable object at a new column binding and back again on Undo, calling
 * ParseData after each assignment.
 */
using System.Collections.Generic;


namespace SynoDor
{
	class SetControlSourceUndo : AnUndo
	{
		private readonly string _newColumnBinding;
		private readonly List<string> _previousColumnBindings = new List<string>();

		public SetControlSourceUndo(MyCanvas canvas, string newColumnBinding)
			: base(canvas, FilterCanvasObjects.DataCapable)
		{
			_newColumnBinding = newColumnBinding;

			// Previous bindings are taken from the selection, keeping only IDataCapable objects.
			// Undo pairs them by index with GetCanvasObjects, so both must list the same objects
			// in the same order.
			foreach (var item in canvas.TheCanvasSelection.SelectedCanvasObjects)
			{
				IDataCapable dataCapable = item as IDataCapable;

				if (dataCapable != null)
				{
					_previousColumnBindings.Add(dataCapable.ControlSource);
				}
			}
		}

		public override void Do()
		{
			foreach (var item in GetCanvasObjects())
			{
				IDataCapable dataCapable = (IDataCapable)item;
				dataCapable.ControlSource = _newColumnBinding;
				dataCapable.ParseData();
			}
		}

		public override void Undo()
		{
			List<ACanvasObject> items = GetCanvasObjects();

			for (int i = 0; i < items.Count; i++)
			{
				IDataCapable dataCapable = (IDataCapable)items[i];

				dataCapable.ControlSource = _previousColumnBindings[i];
				dataCapable.ParseData();
			}
		}

		public override string Name => "Set Control Source";
	}
}
