using System.Xml;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Undo and redo. Each edit (Dirty = true) compares the trend document with the last state and
    /// records the old one when they differ; edits made between UndoConsolidationStart and
    /// UndoConsolidationEnd become one step.
    /// </summary>
    public partial class aaChartControl
    {
        private bool m_undoConsolidating;
        private bool m_undoPending;

        public bool CanUndo
        {
            get { return m_undoRedoManager != null && m_undoRedoManager.CanUndo; }
        }

        public bool CanRedo
        {
            get { return m_undoRedoManager != null && m_undoRedoManager.CanRedo; }
        }

        /// <summary>Returns to the state before the last edit.</summary>
        public void Undo()
        {
            if (CanUndo)
            {
                RestoreUndoState(m_undoRedoManager.Undo(m_lastState));
            }
        }

        /// <summary>Goes forward again to the state the last undo left.</summary>
        public void Redo()
        {
            if (CanRedo)
            {
                RestoreUndoState(m_undoRedoManager.Redo(m_lastState));
            }
        }

        /// <summary>Records an undo step, or marks one pending while edits are consolidated.</summary>
        private void AddUndo()
        {
            if (!m_allowUndoAdditions || IsUndoOrRedoing || m_undoRedoManager == null)
            {
                return;
            }
            if (m_undoConsolidating)
            {
                m_undoPending = true;
                return;
            }
            XmlDocument current = WriteToFile(null);
            if (m_lastState != null && current.OuterXml != m_lastState.OuterXml)
            {
                m_undoRedoManager.Add(m_lastState);
            }
            m_lastState = current;
        }

        /// <summary>Starts collecting edits into one step; returns the previous setting for UndoConsolidationEnd.</summary>
        internal bool UndoConsolidationStart()
        {
            bool old = m_undoConsolidating;
            m_undoConsolidating = true;
            return old;
        }

        /// <summary>Ends collecting; at the outermost end the collected edits are recorded as one step.</summary>
        internal void UndoConsolidationEnd(bool oldConsolidation)
        {
            m_undoConsolidating = oldConsolidation;
            if (!m_undoConsolidating && m_undoPending)
            {
                m_undoPending = false;
                AddUndo();
            }
        }

        /// <summary>Ends collecting without recording: the current state becomes the baseline.</summary>
        private void UndoConsolidationEndIgnoreChanges(bool oldConsolidation)
        {
            m_undoConsolidating = oldConsolidation;
            if (!m_undoConsolidating)
            {
                m_undoPending = false;
                if (m_allowUndoAdditions && !IsUndoOrRedoing)
                {
                    m_lastState = WriteToFile(null);
                }
            }
        }

        private void RestoreUndoState(XmlDocument state)
        {
            IsUndoOrRedoing = true;
            m_allowUndoAdditions = false;
            try
            {
                ReadFromXml(state);
                m_lastState = state;
                m_dirty = true;
            }
            finally
            {
                m_allowUndoAdditions = true;
                IsUndoOrRedoing = false;
            }
        }
    }
}
