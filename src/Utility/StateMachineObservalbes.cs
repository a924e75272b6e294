/*
 * State machine behaviour that reports each state the animator enters as a stream, so a script can
 * follow its animator's states.
 */
using UniRx;
using UnityEngine;

namespace JALRERA.Utility
{
	public class StateMachineObservalbes : StateMachineBehaviour
	{
		readonly Subject<AnimatorStateInfo> _onStateEnter = new Subject<AnimatorStateInfo>();

		public System.IObservable<AnimatorStateInfo> OnStateEnterObservable { get { return _onStateEnter; } }

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			_onStateEnter.OnNext(stateInfo);
		}
	}
}
