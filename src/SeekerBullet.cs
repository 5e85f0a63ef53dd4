/*
 * Declares a bullet type that adds nothing to its AbstractBullet base.
 */
using UnityEngine;

public class SeekerBullet : AbstractBullet
{
}
