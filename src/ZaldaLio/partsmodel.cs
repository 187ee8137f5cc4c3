/*
 * Groups the parts of one model under a name and a game object name. It keeps two static
 * registries of models, listcre and listpar, each searched by model name. Part lookups filter
 * Parts by type, then match on name, returning the first hit or null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JsonFx.Json;
using Vectrosity;

namespace ZaldaLio
{
    public class partsmodel
    {
        public string name;
        public string gameobject;
        public List<string> types = new List<string>();
        public List<part> Parts = new List<part>();


        /// <summary>
        /// The two registries are separate; a model is found only by the getter for the list it was
        /// added to.
        /// </summary>
        public static List<partsmodel> listcre = new List<partsmodel>();
        public static List<partsmodel> listpar = new List<partsmodel>();

   

        public partsmodel(string nam,string goname)
        {
            name = nam;
            gameobject = goname;
        }

        public List<part> GetParts(string typ)
        {
            List<part> pl = new List<part>();
            foreach (part pa in  Parts)
            {
                if (pa.type == typ) pl.Add(pa);
            }
            return pl;
        }

        public part GetPart(string typ,string nam)
        {
            List<part> pl = GetParts(typ);
            foreach (part p in pl)
            {
                if (p.name == nam) return p;
            }
            return null;
        }


        /// <summary>
        /// Same search as GetPart, but returns only the GOname, or null when no part matches.
        /// </summary>
        public string GetGOname(string typ, string nam)
        {
            List<part> pl = GetParts(typ);
            foreach (part p in pl)
            {
                if (p.name == nam) return p.GOname;
            }
            return null;
        }
        

    

        public static partsmodel GetPartsModelCre(string name)
        {
            foreach (partsmodel p in listcre)
                if (p.name == name) return p;
            return null;
        }
        public static partsmodel GetPartsModelPar(string name)
        {
            foreach (partsmodel p in listpar)
                if (p.name == name) return p;

            return null;
        }


    }
}
