/*
 * Holds an edge-mode flag and a Transform reference as inspector-set fields.
 */
using UnityEngine;

public class NavBlipReference : MonoBehaviour {

    public bool m_EdgeMode;
    public Transform m_NavBlipReference;
}
