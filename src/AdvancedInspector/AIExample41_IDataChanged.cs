/*
 * Keeps an inspectable list of GameObjects and an inspectable AddItem action that grows it, then
 * raises OnDataChanged so subscribers learn the list changed.
 */
using UnityEngine;

using System.Collections.Generic;

namespace AdvancedInspector
{
    public class AIExample41_IDataChanged : MonoBehaviour, IDataChanged
    {
        #region Public Events

        /// <summary>
        /// Notifies the data changed
        /// </summary>
        public event GenericEventHandler OnDataChanged;

        #endregion Public Events

        #region Private Fields

        [Collection(0)]
        [Inspect]
        private List<GameObject> list = new List<GameObject>();

        #endregion Private Fields

        #region Private Methods

        [Inspect]
        private void AddItem()
        {
            // Each call adds four null slots, so a list of 2 grows to 6.
            for (int i = 0; i < 4; ++i)
            {
                list.Add(null);
            }

            // With no subscribers the event is null, and invoking it would throw.
            if (OnDataChanged != null)
            {
                OnDataChanged.Invoke();
            }
        }

        #endregion Private Methods

        #region Public Methods

        public void DataChanged()
        {
        }

        #endregion Public Methods
    }
}
