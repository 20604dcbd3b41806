/*
 * Shatters a mesh into flying triangles. SplitMesh, run as a coroutine, copies about one in ten
 * triangles of the object's mesh into separate physics objects and pushes them apart with an
 * explosion force. It then hides the original and, if asked, destroys it. Each piece lives for
 * half a second to one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class TriangleExplosion : MonoBehaviour
{

    // Use this for initialization
    void Start() { }
    public IEnumerator SplitMesh(bool destroy)
    {

        if (GetComponent<MeshFilter>() == null || GetComponent<SkinnedMeshRenderer>() == null)
        {
            yield return null;
        }
        if (GetComponent<Collider>())
        {
            // The collider goes off first, so the original no longer takes hits.
            GetComponent<Collider>().enabled = false;
        }

        Mesh M = new Mesh();

        if (GetComponent<MeshFilter>())
        {
            // A MeshFilter takes priority, and the skinned mesh is used only without one;
            // materials are chosen the same way below.
            M = GetComponent<MeshFilter>().mesh;
        }
        else if (GetComponent<SkinnedMeshRenderer>())
        {
            M = GetComponent<SkinnedMeshRenderer>().sharedMesh;
        }

        Material[] materials = new Material[0];

        if (GetComponent<MeshRenderer>())
        {
            materials = GetComponent<MeshRenderer>().materials;
        }
        else if (GetComponent<SkinnedMeshRenderer>())
        {
            materials = GetComponent<SkinnedMeshRenderer>().materials;
        }

        Vector3[] verts = M.vertices;
        Vector3[] normals = M.normals;
        Vector2[] uvs = M.uv;
        for (int submesh = 0; submesh < M.subMeshCount; submesh++)
        {

            int[] indices = M.GetTriangles(submesh);

            // Steps through one triangle, three indices, at a time.
            for (int i = 0; i < indices.Length; i += 3)
            {
                // Integer Range excludes 10, so on average one triangle in ten is kept.
                if (!(Random.Range(0, 10) == 2))
                {
                    continue;
                }
                Vector3[] newVerts = new Vector3[3];
                Vector3[] newNormals = new Vector3[3];
                Vector2[] newUvs = new Vector2[3];
                for (int n = 0; n < 3; n++)
                {
                    int index = indices[i + n];
                    newVerts[n] = verts[index];
                    newUvs[n] = uvs[index];
                    newNormals[n] = normals[index];
                }

                Mesh newMesh = new Mesh();
                newMesh.vertices = newVerts;
                newMesh.normals = newNormals;
                newMesh.uv = newUvs;

                // Both windings of the same triangle, so the piece renders from either side.
                newMesh.triangles = new int[] { 0, 1, 2, 2, 1, 0 };

                GameObject triangle = new GameObject("Triangle " + (i / 3));
                triangle.transform.position = transform.position;
                triangle.transform.rotation = transform.rotation;
                // Each piece uses its submesh's material, so the renderer needs one material per
                // submesh.
                triangle.AddComponent<MeshRenderer>().material = materials[submesh];
                triangle.AddComponent<MeshFilter>().mesh = newMesh;
                triangle.AddComponent<BoxCollider>();

                Vector3 newposition = new Vector3(transform.position.x + Random.Range(-0.5f, 0.5f),
                                                  transform.position.y + Random.Range(0f, 0.5f),
                                                  transform.position.z + Random.Range(-0.5f, 0.5f));

                // Force of 300 to 499 from a point jittered up to half a unit around and above the
                // object, within radius 5.
                triangle.AddComponent<Rigidbody>().AddExplosionForce(Random.Range(300, 500), newposition, 5);

                Destroy(triangle, Random.Range(0.5f, 1f));
            }
        }

        // Hidden after spawning, so the pieces replace the object in the same frame.
        GetComponent<Renderer>().enabled = false;

        yield return new WaitForSeconds(0.5f);
        if (destroy)
        {
            // Removed 1.3 s after the 0.5 s wait, 1.8 s after the split; without destroy the
            // hidden object stays.
            Destroy(gameObject, 1.3f);
        }
    }
}
