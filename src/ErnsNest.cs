/*
 * Holds two sprites, treeBase and treeMain, set in the inspector; the class has no behaviour of
 * its own.
 */
using UnityEngine;

public class ErnsNest : MonoBehaviour
{
    public Sprite treeBase;
    public Sprite treeMain;
}
