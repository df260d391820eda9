/*
 * Each loading contributor reports its own weight and its current progress as floats.
 */
using UnityEngine;

// This interface describes a contributor to loading.

public interface IProgressContributor
{
    float GetWeight();
    float GetProgress();
}
