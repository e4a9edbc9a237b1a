/*
 * Runs queued actions on Unity's main thread. executeOnMainThread adds them to a static queue
 * shared by all AdHandlers, and each Update runs everything queued, oldest first.
 */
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
		
        // SDK callbacks may enqueue from other threads, so the queue is only used under its lock.
        public void executeOnMainThread(Action action)
        {
            lock (executeOnMainThreadQueue)
            {
                executeOnMainThreadQueue.Enqueue(action);
            }
        }
		
        void Update()
        {
            lock (executeOnMainThreadQueue)
            {
                while (executeOnMainThreadQueue.Count > 0)
                {
                    // Actions run under the lock; since locks are reentrant, an action that queues
                    // another gets it run in this same drain.
                    executeOnMainThreadQueue.Dequeue().Invoke();
                }
            }
        }
		
        public void removeFromParent()
        {
            Destroy(this);
        }
    }
}
