namespace Ralralin.Document_Forms.Pressures
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;

    /// <summary>
    /// Un pas enregistré par la plaque footscan : pressions de chaque image (capteurs Height x Width,
    /// en dixièmes), leur somme, leur maximum et le centre de pression (en pixels 5x7 par capteur).
    /// </summary>
    public class FootscanStep
    {
        StepDescriptor descriptor;
        /// <summary>pressions par image [ligne, colonne]</summary>
        public short[][,] pressures;
        /// <summary>somme des pressions par image</summary>
        public int[] pressuresSum;
        /// <summary>pression maximale par image</summary>
        public short[] maxPressures;
        /// <summary>pression maximale du pas</summary>
        public short maxPressure;
        /// <summary>centre de pression par image (-1,-1 si aucune pression)</summary>
        public Point[] CoP;
        /// <summary>trajet du centre de pression, dans l'image du pas</summary>
        public GraphicsPath CoPGraphicsPath;
        /// <summary>images calculées du pas</summary>
        public Bitmap[] Images;
        public bool drawn;
        public int lastFrameDrawn;
        /// <summary>décalage (en images) entre la plaque et la vidéo, fixé par le clap</summary>
        public int frameOffset;

        public StepDescriptor Descriptor
        {
            get { return descriptor; }
            set { descriptor = value; }
        }

        /// <summary>temps vidéo (ms) de la première image du pas</summary>
        public double StartTime
        {
            get { return (descriptor.StartFrame + frameOffset) * 1000.0 / descriptor.FrameRate; }
        }

        /// <summary>temps vidéo (ms) de la fin du pas (après sa dernière image)</summary>
        public double EndTime
        {
            get { return (descriptor.StartFrame + descriptor.frameNo + frameOffset) * 1000.0 / descriptor.FrameRate; }
        }

        /// <summary>
        /// Construit le trajet du centre de pression ; l'image du pas a sa première ligne de capteurs en bas.
        /// </summary>
        public void BuidCoPGraphicsPath()
        {
            int footHeight = descriptor.Height * 7;
            List<Point> points = new List<Point>();
            foreach (Point p in CoP)
            {
                if (p.X >= 0)
                    points.Add(new Point(p.X, footHeight - p.Y));
            }
            CoPGraphicsPath = new GraphicsPath();
            if (points.Count > 1)
                CoPGraphicsPath.AddLines(points.ToArray());
        }

        public void PutTo(BinaryWriter bWriter)
        {
            bWriter.Write(descriptor.LeftRight);
            bWriter.Write(descriptor.StartFrame);
            bWriter.Write(descriptor.frameNo);
            bWriter.Write(descriptor.FrameRate);
            bWriter.Write(descriptor.xDim);
            bWriter.Write(descriptor.yDim);
            bWriter.Write(descriptor.Bottom);
            bWriter.Write(descriptor.Left);
            bWriter.Write(descriptor.Width);
            bWriter.Write(descriptor.Height);
            bWriter.Write(frameOffset);
            bWriter.Write(maxPressure);
            for (int j = 0; j < descriptor.frameNo; j++)
            {
                bWriter.Write(maxPressures[j]);
                bWriter.Write(pressuresSum[j]);
                bWriter.Write(CoP[j].X);
                bWriter.Write(CoP[j].Y);
                for (int y = 0; y < descriptor.Height; y++)
                    for (int x = 0; x < descriptor.Width; x++)
                        bWriter.Write(pressures[j][y, x]);
            }
        }

        /// <summary>
        /// Lit un pas écrit par PutTo ; null si le flux se termine avant.
        /// </summary>
        public static FootscanStep CreateFrom(BinaryReader bReader)
        {
            try
            {
                StepDescriptor des = new StepDescriptor();
                des.LeftRight = bReader.ReadBoolean();
                des.StartFrame = bReader.ReadInt32();
                des.frameNo = bReader.ReadInt32();
                des.FrameRate = bReader.ReadInt32();
                des.xDim = bReader.ReadInt32();
                des.yDim = bReader.ReadInt32();
                des.Bottom = bReader.ReadInt32();
                des.Left = bReader.ReadInt32();
                des.Width = bReader.ReadInt32();
                des.Height = bReader.ReadInt32();

                FootscanStep step = new FootscanStep();
                step.Descriptor = des;
                step.frameOffset = bReader.ReadInt32();
                step.maxPressure = bReader.ReadInt16();
                step.pressures = new short[des.frameNo][,];
                step.maxPressures = new short[des.frameNo];
                step.pressuresSum = new int[des.frameNo];
                step.CoP = new Point[des.frameNo];
                step.Images = new Bitmap[des.frameNo];
                for (int j = 0; j < des.frameNo; j++)
                {
                    step.maxPressures[j] = bReader.ReadInt16();
                    step.pressuresSum[j] = bReader.ReadInt32();
                    step.CoP[j] = new Point(bReader.ReadInt32(), bReader.ReadInt32());
                    step.pressures[j] = new short[des.Height, des.Width];
                    for (int y = 0; y < des.Height; y++)
                        for (int x = 0; x < des.Width; x++)
                            step.pressures[j][y, x] = bReader.ReadInt16();
                }
                return step;
            }
            catch (EndOfStreamException)
            {
                return null;
            }
        }
    }
}
