// Stand-in for the sprite-shattering scripts (Explodable, ExplodableAddon, ExplosionForce): explode()
// hides the object and puts fragment bodies around its place, more of them for more extraPoints, and
// hands them to the object's addons; doExplosion pushes the bodies near a point outward.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Explodable : MonoBehaviour
{
    public enum ShatterType { Triangle, Voronoi }

    public ShatterType shatterType;
    public int extraPoints;

    public void explode()
    {
        gameObject.SetActive(false);
        var fragments = new List<GameObject>();
        int count = 4 + extraPoints;
        for (int i = 0; i < count; i++)
        {
            var fragment = new GameObject(name + " fragment");
            float a = i * 2 * MathF.PI / count;
            fragment.transform.position = transform.position + new Vector3(MathF.Cos(a), MathF.Sin(a)) * 0.5f;
            fragment.AddComponent<Rigidbody2D>();
            fragments.Add(fragment);
        }
        foreach (ExplodableAddon addon in GetComponents<ExplodableAddon>()) addon.OnFragmentsGenerated(fragments);
    }
}

public abstract class ExplodableAddon : MonoBehaviour
{
    public abstract void OnFragmentsGenerated(List<GameObject> fragments);
}

public class ExplosionForce : MonoBehaviour
{
    public float force = 50, radius = 5, upliftModifer = 5;

    public void doExplosion(Vector3 position)
    {
        foreach (Rigidbody2D body in FindObjectsOfType<Rigidbody2D>())
        {
            Vector2 away = body.transform.position - position;
            if (away.magnitude <= radius) body.AddForce(away.normalized * force);
        }
    }
}
