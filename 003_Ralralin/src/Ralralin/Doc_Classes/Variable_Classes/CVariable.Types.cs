namespace Ralralin.DocClasses.Variable_Classes
{
    public partial class CVariable
    {
        /// <summary>
        /// Types de variables (valeur de GetVarType(), rang dans gVarType + 1).
        /// </summary>
        public static class TypeVariable
        {
            /// <summary>Coordonnées 2D d'un marqueur (comptées en 2D par CVarArray).</summary>
            public const int VAR_XY = 4;
            /// <summary>Variable importée (GetTypeName lui donne le dernier nom de gVarType).</summary>
            public const int VAR_UDP = 19;
            /// <summary>Coordonnées XY importées.</summary>
            public const int VAR_UDP_XY = 20;
        }

        /// <summary>Angle dynamique défini par 3 marqueurs.</summary>
        protected const int csDynanglevar = 21;
        /// <summary>Angle dynamique de 2 marqueurs avec l'horizontale.</summary>
        protected const int csDynangle2Dhvar = 22;
        /// <summary>Angle dynamique de 2 marqueurs avec la verticale.</summary>
        protected const int csDynangle2Dvvar = 23;
    }
}
