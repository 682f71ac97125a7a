/*
 * Stand-in for XNA Framework 3.1: GameComponentCollection and its event arguments. The collection
 * tells the game when components come and go, so that late additions are initialised.
 */
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// The components of a game.
    /// </summary>
    public sealed class GameComponentCollection : Collection<IGameComponent>
    {
        /// <summary>
        /// Raised after a component is added.
        /// </summary>
        public event EventHandler<GameComponentCollectionEventArgs> ComponentAdded;

        /// <summary>
        /// Raised after a component is removed.
        /// </summary>
        public event EventHandler<GameComponentCollectionEventArgs> ComponentRemoved;

        /// <summary>
        /// Inserts a component and raises ComponentAdded.
        /// </summary>
        protected override void InsertItem(int index, IGameComponent item)
        {
            base.InsertItem(index, item);
            if (ComponentAdded != null)
            {
                ComponentAdded(this, new GameComponentCollectionEventArgs(item));
            }
        }

        /// <summary>
        /// Removes a component and raises ComponentRemoved.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            IGameComponent item = this[index];
            base.RemoveItem(index);
            if (ComponentRemoved != null)
            {
                ComponentRemoved(this, new GameComponentCollectionEventArgs(item));
            }
        }

        /// <summary>
        /// Removes every component, raising ComponentRemoved for each.
        /// </summary>
        protected override void ClearItems()
        {
            while (Count > 0)
            {
                RemoveItem(Count - 1);
            }
        }

        /// <summary>
        /// Replacing a component in place is not supported.
        /// </summary>
        protected override void SetItem(int index, IGameComponent item)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The component that was added or removed.
    /// </summary>
    public class GameComponentCollectionEventArgs : EventArgs
    {
        private IGameComponent gameComponent;

        /// <summary>
        /// Arguments for the given component.
        /// </summary>
        public GameComponentCollectionEventArgs(IGameComponent gameComponent)
        {
            this.gameComponent = gameComponent;
        }

        /// <summary>
        /// The component.
        /// </summary>
        public IGameComponent GameComponent
        {
            get { return gameComponent; }
        }
    }
}
