/*
 * Replaces a weapon's visible mesh with particles emitted from that mesh's shape. Awake hides the
 * mesh renderer and places the "WeaponParticles" prefab under meshGO. It records each
 * ParticleSystem's base emission rate by GameObject name and deactivates the prefab's children.
 * ApplyParticles activates the child whose name matches the requested type, scales its rates by
 * percentParticlesEmit and points its emission shape at the mesh. RemoveParticles deactivates
 * every child.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZaldaLio
{
    public class WeaponParticles : MonoBehaviour
    {
        public GameObject meshGO;
        public MeshRenderer meshr;
        public GameObject particleBaseGO;
        public List<GameObject> particlesGOs;
        public ParticleSystem[] pslist;
        public float percentParticlesEmit = 30f;
        public string CurrentParticlesType = string.Empty;
        public Dictionary<string, float> emissionForGO = new Dictionary<string, float>();

        void Awake()
        {
            if (meshGO != null)
            {
                meshr = meshGO.GetComponent<MeshRenderer>();
                meshGO.GetComponent<Renderer>().enabled = false;
            }

            particleBaseGO = (GameObject)Instantiate(Resources.Load("WeaponParticles"));
            // meshGO must be assigned before Awake, because the prefab is parented to it.
            particleBaseGO.transform.SetParent(meshGO.transform);
            particleBaseGO.transform.localPosition = new Vector3();

            ParticleSystem[] particlesSystemGOs = particleBaseGO.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particleSystemGO in particlesSystemGOs)
            {
                ParticleSystem.EmissionModule emissionModule = particleSystemGO.emission;
                // Rates are keyed by GameObject name, and Dictionary.Add throws on a repeated key,
                // so particle system names within the prefab must be unique.
                emissionForGO.Add(particleSystemGO.gameObject.name, emissionModule.rate.constant);
            }

            foreach (Transform particleChild in particleBaseGO.transform)
            {
                particlesGOs.Add(particleChild.gameObject);
                particleChild.gameObject.SetActive(false);
            }
        }

        public void ApplyParticles(string ParticlesType)
        {
            // Returns early when there is no mesh or the type is already shown.
            if (meshr == null || CurrentParticlesType == ParticlesType)
                return;

            GameObject currentParticlesGO = null;

            foreach (GameObject particlesGO in particlesGOs)
            {
                if (particlesGO.name == ParticlesType)
                {
                    particlesGO.SetActive(true);
                    currentParticlesGO = particlesGO;
                }
                else
                {
                    particlesGO.SetActive(false);
                }
            }

            // ParticlesType must name a direct child of the prefab; otherwise currentParticlesGO
            // is still null here.
            pslist = currentParticlesGO.transform.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particleSystem in pslist)
            {
                // Setup emission
                ParticleSystem.EmissionModule em = particleSystem.emission;
                // Scales from the rate recorded in Awake, so repeated calls do not compound: a
                // base rate of 200 at 30 percent gives 60.
                em.rate = (emissionForGO[particleSystem.gameObject.name] * (0.01f * percentParticlesEmit));

                //Setup meshRenderer
                ParticleSystem.ShapeModule sh = particleSystem.shape;
                sh.shapeType = ParticleSystemShapeType.MeshRenderer;
                sh.meshRenderer = meshr;
            }
            // Recorded last, so a repeated request for the same type returns at the guard.
            CurrentParticlesType = ParticlesType;
        }

        /// <summary>
        /// Does nothing when no type is shown. Otherwise it hides every child and clears the type,
        /// so the next ApplyParticles call goes through.
        /// </summary>
        public void RemoveParticles()
        {
            if (CurrentParticlesType == string.Empty)
                return;

            foreach (GameObject particlesGO in particlesGOs)
            {
                particlesGO.SetActive(false);
            }
            CurrentParticlesType = string.Empty;
        }
    }
}
