/*
 * Drives a cutscene camera through an Animator and passes moments in its animation on to the rest
 * of the game as global notifications. SetState writes the state into the Animator's "State"
 * integer, runs the Animator in every state except Idle, and lets the player move the main camera
 * only in Idle. The load and dialog methods take no input and only dispatch CGPlayer
 * notifications.
 */
namespace Sword
{
    using UnityEngine;

    public class CGCamera : SingletonMonoBehaviour<CGCamera>
    {
        public Animator animator;

        public enum State
        {
            Idle,
            Begin,
            Airplane,
            End,
        }

        /// <summary>
        /// Only the value 1 enables the Animator; 0 and any other value disable it.
        /// </summary>
        public void SetAnimatorActive(int isActive)
        {
            animator.enabled = isActive == 1;
        }

        public void SetCameraMove(bool isCanMove)
        {
            MainCamera.Instance.IsCanMove = isCanMove;
        }

        public void SetState(State s)
        {
            animator.SetInteger("State", (int)s);
            // Idle stops the Animator and hands camera control back; the three other states run it
            // and lock the main camera.
            animator.enabled = s != State.Idle;
            SetCameraMove(s == State.Idle);
        }

        /// <summary>
        /// When the camera move to next.
        /// </summary>
        public void LoadSpaceShip()
        {
            GlobalDispatcher.Instance.Dispatch(CGPlayer.Notify.CG_LOAD_SPACE_SHIP, new Vector3(15, 0, 0));
        }

        public void LoadSpaceShipSecond()
        {
            // Raises the same notification as LoadSpaceShip, with a different position vector as
            // its payload.
            GlobalDispatcher.Instance.Dispatch(CGPlayer.Notify.CG_LOAD_SPACE_SHIP, new Vector3(7.2f, 0, -4.7f));
        }

        public void LoadDragon()
        {
            GlobalDispatcher.Instance.Dispatch(CGPlayer.Notify.CG_LOAD_DRAGON);
        }

        /// <summary>
        /// When dragon has been seen clearly.
        /// </summary>
        public void ShowDialog()
        {
            GlobalDispatcher.Instance.Dispatch(CGPlayer.Notify.CG_SHOW_DIALOG);
        }
    }

}
