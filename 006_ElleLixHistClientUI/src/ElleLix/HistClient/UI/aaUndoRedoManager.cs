using System.Collections.Generic;
using System.Xml;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// The undo history of a trend: saved trend documents, at most the given depth of them (the
    /// oldest is dropped). A new step clears the redo states.
    /// </summary>
    internal class aaUndoRedoManager
    {
        private readonly int m_depth;
        private readonly LinkedList<XmlDocument> m_undo = new LinkedList<XmlDocument>();
        private readonly Stack<XmlDocument> m_redo = new Stack<XmlDocument>();

        internal aaUndoRedoManager(int depth)
        {
            m_depth = depth;
        }

        internal bool CanUndo
        {
            get { return m_undo.Count > 0; }
        }

        internal bool CanRedo
        {
            get { return m_redo.Count > 0; }
        }

        /// <summary>Records the state before an edit.</summary>
        internal void Add(XmlDocument previousState)
        {
            m_undo.AddLast(previousState);
            if (m_undo.Count > m_depth)
            {
                m_undo.RemoveFirst();
            }
            m_redo.Clear();
        }

        /// <summary>Returns the state to go back to; the current one becomes redoable.</summary>
        internal XmlDocument Undo(XmlDocument currentState)
        {
            XmlDocument previous = m_undo.Last.Value;
            m_undo.RemoveLast();
            m_redo.Push(currentState);
            return previous;
        }

        /// <summary>Returns the state undone last; the current one becomes undoable again.</summary>
        internal XmlDocument Redo(XmlDocument currentState)
        {
            XmlDocument next = m_redo.Pop();
            m_undo.AddLast(currentState);
            return next;
        }
    }
}
