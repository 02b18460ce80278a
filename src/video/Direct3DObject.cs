/*
 * Loads a mesh file with its materials and textures and draws it through a Direct3D device at a
 * given orientation and position. LoadMesh must run first, either directly or through the filename
 * constructor, because DrawMesh does nothing until the materials are filled. The material and
 * texture arrays run in parallel and are indexed by mesh subset.
 */
using System;
using System.Windows.Forms;
using com.torrino.dlp;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace com.torrino.video
{
    public class Direct3DObject
    {
        private Mesh _mesh = null;
        private Material[] _meshMaterials = null;
        private Texture[] _meshTextures = null;
        /// <summary>
        /// Extended materials from the last load; Dispose uses their count to walk the texture
        /// array.
        /// </summary>
        private ExtendedMaterial[] mtrl;

        public Direct3DObject()
        {
        }
        public Direct3DObject(String filename, ref Device device)
        {
            LoadMesh(filename,ref device);
        }

        public float Angle { get; private set; }

        public void LoadMesh(String file, ref Device device)
        {
            // Managed memory lets Direct3D keep a copy of the mesh across device resets.
            _mesh = Mesh.FromFile(file, MeshFlags.Managed, device,out mtrl);
           
            if (mtrl != null && mtrl.Length > 0)
            {
                _meshMaterials = new Material[mtrl.Length];
                _meshTextures = new Texture[mtrl.Length];

                for (int i = 0; i < mtrl.Length; i++)
                {
                    _meshMaterials[i] = mtrl[i].Material3D;

                    // A material with no texture name leaves a null slot in the texture array.
                    if ((mtrl[i].TextureFilename != null) && (mtrl[i].TextureFilename != string.Empty) )
                    {
                      // Texture names are resolved against the application's 3D folder, not the
                      // mesh file's folder.
                      _meshTextures[i] = TextureLoader.FromFile(device, DLP.GeneralSettings.ApplicationPath + "\\3D\\" + mtrl[i].TextureFilename);
                       
                    }
        

                }
            }

        }
        public void DrawMesh(float yaw, float pitch, float roll
            , float x, float y, float z, ref Device device )
        {

            // Null when no mesh is loaded or the mesh had no materials.
            if (_meshMaterials == null)
                return;

             // Advances by 0.01 on every call that draws; the transform below uses the passed
             // angles, not this value.
             Angle += 0.01f;

             // Rotation comes before translation, so the mesh turns about its own origin and then
             // moves to (x, y, z).
             device.Transform.World = Matrix.RotationYawPitchRoll(yaw, pitch, roll) 
                 * Matrix.Translation(x, y, z);

             for (int i = 0; i < this._meshMaterials.Length; i++)
             {
                 device.Material = this._meshMaterials[i];
                 // Binding a null texture clears the previous subset's texture, so untextured
                 // subsets don't inherit it.
                 device.SetTexture(0, this._meshTextures[i]);
                 _mesh.DrawSubset(i);
             }
   
        }
        public void Dispose()
        {
            // Exceptions are swallowed, so calling this before any load (when mtrl is null) is
            // harmless.
            try
            {
                for (int i = 0; i < this.mtrl.Length; i++)
                {
                    if (this._meshTextures[i] != null)
                    {
                        this._meshTextures[i].Dispose();
                    }
                   
                }
            }
            catch { }

            
        }
   }
}
