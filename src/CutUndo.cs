/*
 * Cut copies the selection to the clipboard when constructed, then removes and restores it through
 * a DeleteUndo built from that same selection.
 */
namespace SynoDor
{
    internal class CutUndo : AnUndo
    {
        private readonly DeleteUndo _deleteUndo;
        public CutUndo(MyCanvas canvas)
            : base(canvas, FilterCanvasObjects.All)
        {
            // The clipboard copy happens once here, not in Do, so a redo does not copy again.
            Serializer.CopyCanvasObjectsToClipboard(canvas.TheCanvasSelection.SelectedCanvasObjects);
            _deleteUndo = new DeleteUndo(canvas, canvas.TheCanvasSelection.SelectedCanvasObjects);
        }

        public override string Name => "Cut";

        public override void Do()
        {
            _deleteUndo.Do();
        }

        public override void Undo()
        {
            _deleteUndo.Undo();
        }
    }
}
