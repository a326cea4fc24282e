namespace TORBEZA.GameJame.Entity.Character
{
    using UnityEngine;

    /// <summary>
    /// Base of every character: it moves on its Rigidbody2D, which is found in Awake because every
    /// subclass takes Start for itself.
    /// </summary>
    [RequireComponent(typeof(Rigidbody2D))]
    public abstract class AbstractCharacter : MonoBehaviour
    {
        public float speed;

        protected Rigidbody2D characterRigidBody;

        protected bool isMoving;

        public bool IsMoving
        {
            get { return this.isMoving; }
        }

        private void Awake()
        {
            this.characterRigidBody = this.GetComponent<Rigidbody2D>();
        }

        protected abstract void Start();

        public virtual void Move(Vector2 destination)
        {
        }

        protected virtual void OnCollisionEnter2D(Collision2D collision)
        {
        }

        protected virtual void OnCollisionStay2D(Collision2D collision)
        {
        }
    }
}
