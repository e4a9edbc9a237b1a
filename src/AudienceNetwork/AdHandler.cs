using System;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AudienceNetwork
{
    public class AdHandler : MonoBehaviour
    {
        private static readonly Queue<Action> executeOnMainThreadQueue = new Queue<Action>();
		
        public AdHandler() {}
		
        public void executeOnMainThread(Action action)
        {
            executeOnMainThreadQueue.Enqueue(action);
        }
		
        void Update()
        {
            while (executeOnMainThreadQueue.Count > 0)
            {
                executeOnMainThreadQueue.Dequeue().Invoke();
            }
        }
		
        public void removeFromParent()
        {
            Destroy(this);
        }
    }
}
