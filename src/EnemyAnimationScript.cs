/*
 * A MonoBehaviour with no members; engine messages call nothing.
 */
using UnityEngine;

public class EnemyAnimationScript : MonoBehaviour
{
}
