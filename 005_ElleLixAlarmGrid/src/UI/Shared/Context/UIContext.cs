using System;
using System.Collections;
using System.Collections.Generic;

using ElleLix.AlarmGrid.Common.Constants;

namespace ElleLix.AlarmGrid.UI.Shared.Context
{
    /// <summary>
    /// Context that can be passed from one module to another. 
    ///
    /// This class implements IContext interface. Each module can add and get
    /// parameters from the context using key and value pairs.
    ///
    /// NOTE: only use this if it is confirmed that a method can NOT be called directly.
    /// </summary>
    public class UIContext : IContext
    {
        #region Private Variables

        /// <summary>
        /// Non-generic table, so values come back as object and callers must cast them. A null key
        /// makes Hashtable throw ArgumentNullException. Null values are allowed.
        /// </summary>
        private Hashtable htParameter = new Hashtable();

        #endregion

        #region IContext Members
        /// <summary>
        /// Add a parameter into context.
        /// If the key already exists, over-write the value.
        /// </summary>
        /// <param name="contextKey"></param>
        /// <param name="contextValue"></param>
        public void AddParameter(string contextKey, Object contextValue)
        {
            // The check is needed because Hashtable.Add throws on a duplicate key, while the
            // indexer overwrites it.
            if (htParameter.ContainsKey(contextKey))
            {
                htParameter[contextKey] = contextValue;
            }
            else
            {
                htParameter.Add(contextKey, contextValue);
            }
        }

        /// <summary>
        /// Get the parameter from context. If the key is not found,
        /// return null.
        /// </summary>
        /// <param name="contextKey"></param>
        /// <returns></returns>
        public Object GetParameter(string contextKey)
        {
            if (htParameter.ContainsKey(contextKey))
            {
                return htParameter[contextKey];
            }

            // A missing key and a key stored with a null value both give null, so callers cannot
            // tell them apart.
            return null;
        }

        /// <summary>
        /// Remove a parameter from context
        /// </summary>
        /// <param name="contextKey"></param>
        public void DeleteParameter(string contextKey)
        {
            if (htParameter.ContainsKey(contextKey))
            {
                htParameter.Remove(contextKey);
            }
        }

        /// <summary>
        /// Delete the context
        /// </summary>
        public void DeleteAllParamters()
        {
            htParameter.Clear();
        }

        /// <summary>
        /// Set last error
        /// </summary>
        public void SetLastError(string errorMsg)
        {
            // The last error is kept in the same table under the name of ContextKey.LastError.
            // DeleteAllParamters therefore clears it too, and adding that key directly replaces
            // it.
            AddParameter(ContextKey.LastError.ToString(), errorMsg);
        }

        /// <summary>
        /// Get last error
        /// </summary>
        /// <returns></returns>
        public string GetLastError()
        {
            object obj = GetParameter(ContextKey.LastError.ToString());
            // A missing or null error gives an empty string, never null.
            if (obj != null)
                return obj.ToString();
            else
                return "";
        }

        /// <summary>
        /// Returns the number of parameters in the context object.
        /// </summary>
        /// <returns></returns>
        public int GetContextCount()
        {
            return htParameter.Count;
        }
        #endregion        
    }
}
