/*
 * Declares enums used across the program and two undo interfaces. IUndoHandler receives an
 * UndoCommand on each do, undo and redo call. IUndoable instead lets an object reverse or reapply
 * itself without an argument.
 */
namespace Ralralin.Utility_classes
{
    /// <summary>
    /// Members number from 0, so none is also the value of an unset field.
    /// </summary>
    public enum FolderMenuAction
    {
        none,
        create,
        rename,
        suppress
    }

    /// <summary>
    /// Takes the command on every call, unlike IUndoable, whose members act on the implementing
    /// object itself.
    /// </summary>
    public interface IUndoHandler
    {
        void Do(UndoCommand cmd);
        void Undo(UndoCommand cmd);
        void Redo(UndoCommand cmd);
    }

    public interface IUndoable
    {
        void Undo();
        void Redo();
    }

    /// <summary>
    /// Values run 0, 1 and 2 in declaration order, so inserting a member shifts every later index.
    /// </summary>
    public enum NodeImageIndex
    {
        folder,
        testFile,
        defFolder
    }

    public enum TestFileType
    {
        /// <summary>
        /// None is pinned at -1, so Saga is 0 and Ivan is 1, and a default-initialised field reads
        /// as Saga, not None.
        /// </summary>
        None = -1,
        Saga,
        Ivan
    }

    /// <summary>
    /// Members number from 0 upward, so LAST is 35, the count of the folder names declared before
    /// it.
    /// </summary>
    public enum TreeFolderNames
    {
        Sessions_Data,
        DefaultDataTree,
        SessionsList,
        CommentsFiles,
        QuickTimeMovie,
        QuickTimeDVMovie,
        Photo,
        SubjectInfo,
        GaitCalibation,
        BodyModel,
        TimeEvents,
        Footscan,
        PrimaryData,
        Coordinates3D,
        Id2DCoordinates,
        Org2DCoordinates,
        AnalogData,
        DigitalData,
        SecondaryData,
        VarToDataFile,
        DataFileToVar,
        Imported3DCoordinates,
        Calibration,
        CameraModels,
        FPModels,
        ConfigFiles,
        Definitions,
        PlansDefinitions,
        VariablesDefinitions,
        GraphsDefinitions,
        MarkersDefinitions,
        SticksDefinitions,
        ReportsDefinitions,
        ScriptsDefinitions,
        DynMeasuresDeinitions,
        LAST
    }

    /// <summary>
    /// Codes are explicit, so reordering keeps each number. 0 to 59 run without gaps, then 100 to
    /// 104 follow, and casting a number in between, such as 60, gives a value with no name.
    /// </summary>
    public enum kError
    {
        NoError = 0,
        NOIDENT = 1,
        EWORKMEM = 2,
        ENUMERO = 3,
        INCOHERENCE = 4,
        TRAJBREAK = 5,
        REAP_MARQ = 6,
        VOIE_IDENT = 7,
        VOIE_NIDENT = 8,
        VOIE_PIDENT = 9,
        UNE_VOIE_SELECT = 10,
        NO_FICH_CONFIG = 11,
        ER_FICH_CONFIG = 12,
        NO_MEM_RESU = 13,
        NO_MEM_VAR = 14,
        EPLANMEM = 15,
        ER_NB_CPU = 16,
        ACQ_NON_EFF = 17,
        NO_ANAL = 18,
        AD_BAD_VECT = 19,
        AD_ERR_ISR = 20,
        NO_LP_BUFF = 21,
        NO_COULEUR_FICH = 22,
        BUTEE_SEUIL = 23,
        NO_MODELE = 24,
        NO_IMAGE = 25,
        MINI_MIRE = 26,
        MAXI_MIRE = 27,
        NO2ACQ = 28,
        NOACQCAL = 29,
        BADVALUE = 30,
        NOINTPOL = 31,
        NOCINE = 32,
        BADSEGMENT = 33,
        NODATA3D = 34,
        TVARFULL = 35,
        TPLANFULL = 36,
        CAM_INEXIST = 37,
        WFIPALETTE = 38,
        RFIPALETTE = 39,
        LP_PROBLEM = 40,
        ANY_VAR = 41,
        NO_CAN = 42,
        NO_GRAPH = 43,
        CMD_DIS = 44,
        RET_M_MOV = 45,
        TOO_OBJ = 46,
        NO_OBJ = 47,
        NO_TEXTE = 48,
        NO_MORE_VA = 49,
        PAS_INSUF = 50,
        PLOTTER_ERR = 51,
        RF_NON_INT = 52,
        RF_IRREGUL = 53,
        SC_NO_CONT = 54,
        CLK_REUSED = 55,
        CLK_MOD50 = 56,
        CLK_NOTDEF = 57,
        UNK_ADBOARD = 58,
        GAIN_INTERD = 59,
        NotSagaFile = 100,
        BadVersion = 101,
        OldVersion = 102,
        CantOpenFile = 103,
        CantCreateFile = 104
    }
}
