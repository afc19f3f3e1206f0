// Start of 005, design mode: the graphic editor's site for the alarm grid (DesignMode true). It offers the
// editor's undo/redo service and is the site the configuration pages are initialized with.
using System;
using System.Collections.Generic;
using ElleLix.Visualization.GraphicLibraryPublic;

namespace AlarmGridHost
{
    public class DesignSite : IGraphicSite, IUndoRedoService, ICustomConfigurationSite
    {
        private readonly Stack<Entry> undo = new Stack<Entry>();
        private readonly Stack<Entry> redo = new Stack<Entry>();
        private Stack<Entry> target;

        public bool DesignMode => true;

        public object GetService(Type serviceType) => serviceType == typeof(IUndoRedoService) ? this : null;

        public string UndoDescription => undo.Count > 0 ? undo.Peek().Description : null;

        public string RedoDescription => redo.Count > 0 ? redo.Peek().Description : null;

        // An edit is recorded for undo and ends the redo history; while an entry is undone (redone), the state it
        // replaces is recorded for redo (undo).
        public void AddUndoRedo(object property, object value, string description, IUndoRedo control)
        {
            if (target == null)
            {
                foreach (Entry old in redo)
                    old.Control.Dispose(old.Property, old.Value);
                redo.Clear();
            }
            (target ?? undo).Push(new Entry { Property = property, Value = value, Description = description, Control = control });
        }

        public void Undo() => Replay(undo, redo);

        public void Redo() => Replay(redo, undo);

        private void Replay(Stack<Entry> from, Stack<Entry> to)
        {
            if (from.Count == 0)
                return;
            Entry entry = from.Pop();
            target = to;
            try
            {
                entry.Control.ProcessUndoRedo(entry.Property, entry.Value);
            }
            finally
            {
                target = null;
            }
        }

        private class Entry
        {
            public object Property;
            public object Value;
            public string Description;
            public IUndoRedo Control;
        }
    }
}
