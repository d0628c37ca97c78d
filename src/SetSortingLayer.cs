/*
 * Applies the inspector's sorting layer name and order on Start, or whenever Refresh is called, to
 * one renderer on this object chosen by type: a plain Renderer, the Renderer reached through a
 * ParticleSystem, or a TrailRenderer.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour
{
    public enum SortingLayerType
    {
        Mesh,
        Particle,
        Trail
    }

    public SortingLayerType type;
    public string sortingLayerName;
    public int sortingOrder;

    void Start ()
    {
        Refresh ();
    }

    public void Refresh ()
    {
        switch (type) {
            case SortingLayerType.Mesh:
                GetComponent<Renderer> ().sortingLayerName = sortingLayerName;
                GetComponent<Renderer> ().sortingOrder = sortingOrder;
                break;
            case SortingLayerType.Particle:
                // GetComponent on the ParticleSystem looks on the same GameObject, so this reaches
                // the same Renderer as the Mesh case.
                GetComponent<ParticleSystem> ().GetComponent<Renderer> ().sortingLayerName = sortingLayerName;
                GetComponent<ParticleSystem> ().GetComponent<Renderer> ().sortingOrder = sortingOrder;
                break;
            case SortingLayerType.Trail:
                TrailRenderer tr = GetComponent<TrailRenderer> ();
                tr.sortingLayerName = sortingLayerName;
                tr.sortingOrder = sortingOrder;
                break;

        }

    }


}
