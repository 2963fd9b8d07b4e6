using System;
using System.Collections.Generic;

namespace Ralralin.Utility_classes
{
    /// <summary>
    /// Action de l'utilisateur qui peut être défaite puis refaite.
    /// </summary>
    public abstract class UndoCommand : IDisposable
    {
        /// <summary>
        /// Vrai quand l'action a été faite (et pas défaite depuis).
        /// Les commandes que leur appelant exécute avant de les confier à l'UndoManager le mettent dans Do().
        /// </summary>
        public bool Done { get; set; }

        /// <summary>Exécute l'action (premier appel).</summary>
        public abstract void Do();

        /// <summary>Défait l'action.</summary>
        public abstract void Undo();

        /// <summary>Refait l'action défaite.</summary>
        public abstract void Redo();

        /// <summary>Description de l'action pour les menus Annuler/Refaire.</summary>
        public abstract string GetText();

        /// <summary>Libère ce que la commande garde pour défaire/refaire.</summary>
        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// Piles des actions à défaire et à refaire de la fenêtre d'un document.
    /// </summary>
    public class UndoManager
    {
        private readonly Stack<UndoCommand> undoStack = new Stack<UndoCommand>();
        private readonly Stack<UndoCommand> redoStack = new Stack<UndoCommand>();

        /// <summary>
        /// Enregistre une action; l'exécute si son appelant ne l'a pas déjà fait.
        /// Les actions défaites qui attendaient d'être refaites sont abandonnées.
        /// </summary>
        public void AddUndoCommand(UndoCommand command)
        {
            if (!command.Done)
            {
                command.Do();
                command.Done = true;
            }
            undoStack.Push(command);
            while (redoStack.Count > 0)
                redoStack.Pop().Dispose();
        }

        public bool CanUndo()
        {
            return undoStack.Count > 0;
        }

        public bool CanRedo()
        {
            return redoStack.Count > 0;
        }

        public string GetUndoText()
        {
            return CanUndo() ? undoStack.Peek().GetText() : string.Empty;
        }

        public string GetRedoText()
        {
            return CanRedo() ? redoStack.Peek().GetText() : string.Empty;
        }

        public void Undo()
        {
            if (!CanUndo())
                return;
            UndoCommand command = undoStack.Pop();
            command.Undo();
            command.Done = false;
            redoStack.Push(command);
        }

        public void Redo()
        {
            if (!CanRedo())
                return;
            UndoCommand command = redoStack.Pop();
            command.Redo();
            command.Done = true;
            undoStack.Push(command);
        }

        /// <summary>
        /// Oublie toutes les actions (nouveau document).
        /// </summary>
        public void ClearUndoRedo()
        {
            while (undoStack.Count > 0)
                undoStack.Pop().Dispose();
            while (redoStack.Count > 0)
                redoStack.Pop().Dispose();
        }
    }
}
