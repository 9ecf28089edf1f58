/*
 * Keeps two stacks of undoable commands. New commands go on the undo stack; undoing moves the top
 * command to the redo stack and redoing moves it back. Pushing a new command clears the redo
 * history and marks the document read from the window at construction as dirty.
 */
using System.Collections.Generic;

namespace SynoDor
{
    internal class CommandHistory
    {
        private readonly Stack<AnUndo> _undoStack = new Stack<AnUndo>();
        private readonly Stack<AnUndo> _redoStack = new Stack<AnUndo>();
        private Document _doc;

        public CommandHistory(TheMainWindow window)
        {
            _doc = window.TheDocument;
        }

        public bool CanUndo => _undoStack.Count > 0;
        public bool CanRedo => _redoStack.Count > 0;

        public string MostRecentCommandName
        {
            get
            {
                if (CanUndo)
                {
                    return _undoStack.Peek().Name;
                }
                else
                    return string.Empty;
            }
        }

        public void PushUndoCommand(AnUndo command)
        {
            _undoStack.Push(command);
            // Once a new command is recorded, the commands that were undone can no longer be
            // redone.
            _redoStack.Clear();
            _doc.IsDirty = true;
        }

        public AnUndo PopUndoCommand()
        {
            // Stack.Peek throws InvalidOperationException on an empty stack, so callers need
            // CanUndo first; the same command object ends up on the redo stack.
            _redoStack.Push(_undoStack.Peek());
            return _undoStack.Pop();
        }

        public AnUndo PopRedoCommand()
        {
            _undoStack.Push(_redoStack.Peek());
            return _redoStack.Pop();
        }
    }
}
