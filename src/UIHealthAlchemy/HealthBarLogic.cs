/*
 * Abstract base whose float Value property bar implementations override.
 */
using UnityEngine;

namespace UIHealthAlchemy {
    public abstract class HealthBarLogic : MonoBehaviour {
        public virtual float Value {
            get;
            set;
        }
    }
}
