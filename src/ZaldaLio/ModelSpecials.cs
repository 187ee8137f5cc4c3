/*
 * Four inspector-set flags describe a model; they have no behaviour of their own.
 */
using UnityEngine;

namespace ZaldaLio
{
public class ModelSpecials : MonoBehaviour 
{
	public bool Humanoid;
	public bool NoSpellAnim;
	public bool Spider;
	public bool NormalSpeed;
}
}
