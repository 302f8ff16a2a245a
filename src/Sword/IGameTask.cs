/*
 * Base for chained startup tasks. Subclasses implement StartTask and set IsComplete to true when
 * done, which starts NextTask, if any, and then calls Finish with this task. Setting false only
 * stores the flag.
 */
using UnityEngine;

namespace Sword
{
	public abstract class IGameTask:ComMono
	{
		public IGameTask NextTask;
		public TaskFinish Finish;
		public int sortIndex;

		private bool isComplete = false;
		public bool IsComplete {
			set { 
				isComplete = value; 
				if (isComplete) {
					if (NextTask != null) {
						NextTask.StartTask ();
					}
					if (Finish != null) {
						Finish (this);
					}
				}
			}
		}
		protected IGameTask ():base()
		{
		}
		public abstract void StartTask();

		public override void ComStart ()
		{
			
		}
		
		public override void ComEnable ()
		{
			
		}
		
		public override void ComDisable ()
		{
			
		}
		
		public override void ComDestory ()
		{
			
		}
		
	}
}
