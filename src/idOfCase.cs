/*
 * Carries an integer ID on a case pickup; GameScene sets it to 7.
 */
using UnityEngine;

public class idOfCase : MonoBehaviour
{
	public int ID;
}
