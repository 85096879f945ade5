/*
 * Empty animator state behaviour with no callbacks of its own.
 */
using UnityEngine;

public class BuildUIAnimation : StateMachineBehaviour {
}
