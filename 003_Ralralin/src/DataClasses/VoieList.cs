/*
 * Keeps the per-camera channels; each one holds optical parameters and a CData2DAccess with its 2D
 * marker data. The list pushes the document, the marker count and the identified flag into every
 * channel. One reader takes the older single- or multi-camera DAT2D layout. The other reads back
 * the count, flag and per-camera blocks that s_dat2d writes. The readers close the file on
 * success, but the writer leaves it open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Ralralin.Utility_classes;




namespace Ralralin.DocClasses
{
    public class VoieVideo3DList : List<VoieVideo3D>
    {
        private CDocument thisDoc;
        private bool identified;

		public VoieVideo3DList(CDocument aDoc)
        {
            thisDoc = aDoc;
        }
        /// <summary>
        /// Sets the list's own reference, which r_dat2d(CSagaFile) passes to any channel it
        /// creates, and also the reference in each existing channel.
        /// </summary>
        public void SetDocument(CDocument doc)
        {
            thisDoc = doc;
           foreach(VoieVideo3D v in this)
            { 
                v.Document = doc;
            }
        }
        public bool Data2DIdentified
        {
            get
            {
                return identified;
            }
            // Only a change from true to false de-identifies the 2D data of every channel. Any
            // other assignment just stores the flag.
            set
            {
                if (identified && !value)
                    foreach(VoieVideo3D v in this)
                    {
                        v.data2DAccess.DeIdentify();                        
                    }
                identified = value;
            }
        }
        public int Nbf
        {
            get
            {
                // The count is read from the first channel only, since the setter keeps all
                // channels equal. Every channel must have a non-null data2DAccess.
                if (Count <= 0)
                    return 0;
                return this[0].data2DAccess.Nbf;
            }
            set
            {
                foreach (VoieVideo3D v in this)
                {
                    v.data2DAccess.Nbf = value;
                }
            }
        }
        public void ClearData()
        {
            for (int i = 0; i < this.Count; i++)
                this[i].data2DAccess.ClearData();
        }


        // 2005.02.25
        public bool r_model(CSagaFile file, int nuvoie, ref bool multiCameraFile)
        {
            return false;
		}

        /// <summary>
        /// Loads the older layout into camera nuvoie, or into cameras 0 to n-1 when the file
        /// declares several cameras. Any exception, such as a camera index past the list or a count
        /// that is not numeric, closes the file and returns false.
        /// </summary>
        public bool r_dat2d(CSagaFile file, int nuvoie, ref bool multiCameraFile)
        {
            string magic;
            int nCameras = 0;
            int i;
            bool result = false;
            int nimages = 0;
            
            multiCameraFile = false;
            // test de validité 
            if ((int)file.tvers(8, 3) != 0)
                return false;
            try
            {
                // by default, the DAT2D file only contains one image.
                if (file.GetVersion() >= 5)
                {
                    // From version 5 on, a leading string tells the layouts apart. Any value other
                    // than the literal means a multi-camera header, and the camera count is parsed
                    // from its tenth character onward.
                    magic = file.ReadCString();
                    // at 2005.02.25: Only a multiCameras file may have several images
                    if (!magic.Equals("NR-FICHIER"))
                    {
                        // get nuvoei and nCameras from the magic name
                        multiCameraFile = true;
                        magic = magic.Substring(9);
                        nCameras = Convert.ToInt32(magic);
                    }
                }
                if (multiCameraFile)
                {
                    result = true;
                    // Reading stops at the first camera whose header fails, and the method then
                    // returns false. Cameras read before that keep their data.
                    for (i = 0; i < nCameras & result; i++)
                    {
                        // r_ent2d reads one camera's header and sets nimages, which r_data then
                        // uses as the number of image records to read.
                        result = this[i].data2DAccess.r_ent2d(file, ref nimages);
                        if (result)
                            r_data(file, i, nimages);
                    }
                }
                else
                {
                    result = this[nuvoie].data2DAccess.r_ent2d(file, ref nimages);
                    if (result)
                        r_data(file, nuvoie, nimages);
                }
                file.Close();
                return result;
            }
            catch
            {
                file.Close();
                return false;
            }

        }

        /// <summary>
        /// Reads image records 0 to nimages-1 in order into one camera. It must run right after
        /// that camera's r_ent2d.
        /// </summary>
        private void r_data(CSagaFile file, int camera, int nimages)
        {
            // Add data to every images in the corresponding DAT2D file
            // The file must have been opened before executing r_ent2d
            for (int im = 0; im < nimages; im++)
                this[camera].data2DAccess.r_1im2d(file, im);
        }

        public bool r_dat2d(CSagaFile file)
        {
            try
            {
                // version test
                if ((int)file.tvers(8, 6) == 0)
                {
                    int nCameras = file.ReadInt();
                    // Writes the field directly instead of going through Data2DIdentified, so no
                    // de-identification happens during loading.
                    identified = file.ReadInt() != 0;
                    for (int n = 0; n < nCameras; n++)
                    {
                        VoieVideo3D v;
                        // create missing voie3D if there are nCameras>number of stored voie3D
                        if (n < this.Count)
                            v = this[n];
                        else
                        {
                            v = new VoieVideo3D(thisDoc, n);
                            v.CreateData2DAccess();
                            this.Add(v);
                        }
                        v.data2DAccess.GetFrom(file);
                    }
                    file.Close();
                    return true;
                }
                // On a version mismatch the method reads nothing more and returns false.
                return false;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Writes what r_dat2d(CSagaFile) reads back: the channel count, the identified flag as 1
        /// or 0, then each channel's data with the firstIm and lastIm bounds passed on.
        /// </summary>
        public void s_dat2d(CSagaFile file, int firstIm, int lastIm)
        {
            file.putvers(true, 8);
            file.WriteInt(this.Count);
            file.WriteInt(identified ? 1 : 0);
            foreach(VoieVideo3D v in this)
            {
                v.data2DAccess.PutTo(file, firstIm, lastIm);
            }
        }


    }

    public class VoieVideo3D
    {
        // Document
        private CDocument thisDoc;			    // Document contenant la voie
        private int voie;						// Numéro de la voie

        public string modele;					// Nom du fichier modèle
        public string etalon;					// Nom du fichier étalon
        public string data_b;					// Nom du fichier lien vers le dat2d
        public string data_id;					// Nom du fichier lien vers le dat2d identifié
        public string data_mo;					// etc ... étalon modifié
        public string segment;					// Nom du fichier lien vers le dat2d segment
        public CData2DAccess data2DAccess;

        // --- PARAMETRES OPTIQUES calculés à partir de l'étalon 
        // A ne pas toucher hormis par les procédures sw_etalon
        public double[] model_par;
        public double[] centr_opt;
        public double[] model_inv;
        public double[] Hxyz;

        // --- other data
        private int nbf;

        public int decalageValid;
        public int decalageIm;

        private Bitmap m_bitmap = null;
        
		public VoieVideo3D(CDocument aDoc, int voie)
		{
			this.thisDoc = aDoc;
			this.voie    = voie;
            Init();
		}
            
        /// <summary>
        /// Unlike the two-argument constructor, this one attaches 2D data sized for nbImage images
        /// but never calls Init, so the optical arrays stay null.
        /// </summary>
        public VoieVideo3D(CDocument aDoc, int voie, int nbImage)
		{
			this.thisDoc = aDoc;
			this.voie    = voie;
            this.data2DAccess = new CData2DAccess(thisDoc, voie);
            data2DAccess.Init(nbImage);

		}
		/// <summary>
		/// Allocates the optical arrays with sizes 11, 3, 5 and 3, and attaches no 2D data.
		/// </summary>
		private void Init()
		{
            this.model_par = new double[11];
            this.centr_opt = new double[3];
            this.model_inv = new double[5];
            this.Hxyz = new double[3];
            data2DAccess = null;
            m_bitmap = null;
		}
		
		// ---

        public CDocument Document
		{
			get { return thisDoc; }	
			set { thisDoc = value; }
		}
	
		public int NuVoie
		{
			get	{ return voie; }
		}

        public int Nbf
        {
            // When 2D data is attached it holds the count, and the local field serves only as a
            // fallback. The setter writes both.
            get 
            {
                {
                    if (data2DAccess != null)
                        return data2DAccess.Nbf;
                    return nbf;
                }
            }
            set
            {
                nbf = value;
                if (data2DAccess != null)
                    data2DAccess.Nbf = value;
            }
        }


        public void CreateData2DAccess()
        {
           // Replaces any 2D data object already attached; r_dat2d(CSagaFile) calls this for the
           // channels it creates.
           data2DAccess = new DocClasses.CData2DAccess(thisDoc, voie);
        }
	}
}
