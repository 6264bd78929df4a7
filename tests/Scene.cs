/*
 * Counts live scene objects whose name matches exactly, clones included.
 */
using System.Linq;
using UnityEngine;

public static class Scene
{
    public static int Count(string name) => PlayerLoop.objects.Count(obj => obj.name == name);
}
