/*
 * Collects models for rendering, sorting each into an opaque or a transparent list while also
 * keeping all of them in one combined list. It also caches models by key, so repeated renders
 * reuse them.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.Graphics;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Context which assists view models in rendering their sub results
    /// </summary>
    public class RenderContext
    {
        private readonly Dictionary<object, Model> modelMap;

        public RenderContext()
        {
            TransparentModels = new List<Model>();
            OpaqueModels = new List<Model>();
            Models = new List<Model>();
            modelMap = new Dictionary<object, Model>();
        }

        public IList<Model> Models { get; private set; }

        public IList<Model> OpaqueModels { get; private set; }

        public IList<Model> TransparentModels { get; private set; }

        public void AddModel(Model model, bool isTransparent = false)
        {
            if (isTransparent)
            {
                TransparentModels.Add(model);
            }
            else
            {
                OpaqueModels.Add(model);
            }
            Models.Add(model);
        }

        public void AddModel(Model model, params Color[] color)
        {
            // Any color with alpha below 255 marks the model transparent, and no colors at all
            // means opaque; for example, alphas 255 and 128 together give transparent.
            bool hasTransparency = false;
            foreach (Color c in color)
            {
                if (c.A < 255)
                {
                    hasTransparency = true;
                }
            }
            AddModel(model, hasTransparency);
        }

        public T Create<T>(IGraphicsFactory factory, object key) where T : Model
        {
            Model mf;
            if (modelMap.TryGetValue(key, out mf))
            {
                if (mf is T)
                {
                    return (T)mf;
                }
            }
            // A cached model of another type is replaced by a new T built with the factory as its
            // sole constructor argument; Create does not add the model to any list.
            mf = (T)Activator.CreateInstance(typeof(T), factory);
            modelMap[key] = mf;
            return (T)mf;
        }
    }
}
