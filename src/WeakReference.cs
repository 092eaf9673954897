using System;

namespace FendaVia.Renrivan
{
    /// <summary>
    /// Create a weak reference to a object.
    /// </summary>
    /// <typeparam name="T">The type of the object in the reference.</typeparam>
    [Serializable]
    public sealed class WeakReference<T>
        where T : class
    {
        /// <summary>
        /// The weak native reference.
        /// </summary>
        private WeakReference weakReference;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeakReference&lt;T&gt;"/> class, references the specified typed object using the long weak reference.
        /// </summary>
        /// <param name="typedObject">The object to track or null.</param>
        public WeakReference(T typedObject)
        {
            // The single-argument WeakReference constructor creates a short weak reference that
            // does not track resurrection.
            weakReference = new WeakReference(typedObject);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WeakReference&lt;T&gt;"/> class, references the specified typed object using the specified resurrection tracking.
        /// </summary>
        /// <param name="typedObject">The object to track or null.</param>
        /// <param name="trackResurrection">Whether to track object resurrection using a long reference.</param>
        public WeakReference(T typedObject, bool trackResurrection)
        {
            weakReference = new WeakReference(typedObject, trackResurrection);
        }

        /// <summary>
        /// Attempts to retrieve the strongly typed reference to the object.
        /// </summary>
        /// <param name="target">On return contains the strongly typed reference to the object or null.</param>
        /// <returns><c>true</c> if the reference could be retrieved; <c>false</c> if it is not accessible.</returns>
        public bool TryGetTarget(out T target)
        {
            // The target can be collected at any moment; copying it into the out parameter holds
            // it strongly while the caller uses it.
            target = (T)weakReference.Target;
            // A live object and a null target are indistinguishable here: both a collected object
            // and an explicitly null target return false.
            return target != null;
        }

        /// <summary>
        /// Sets the object, referenced by this instance, to target.
        /// </summary>
        /// <param name="target">The target.</param>
        public void SetTarget(T target)
        {
            // Replaces the tracked object in place; passing null clears it.
            weakReference.Target = target;
        }
    }
}
