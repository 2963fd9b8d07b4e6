/*
 * Undo command that swaps a form's photo between the image shown before the change and the new
 * image. The constructor clones both images and substitutes the default photo from preferences
 * when the new one is null, so later edits to the originals do not reach the history. Undo and
 * Redo only choose which clone currentPhoto points to, then reuse Do to assign it to the form.
 */
using Ralralin.Utility_classes;
using System.Runtime.CompilerServices;
using System.Drawing;
using Ralralin.Pref;


namespace Ralralin
{
    public class UndoCmd_SetPhoto : UndoCommand
    {
        #region Fields
        private ICameraMixForm fieldOwner;
        private Image previousPhoto;
        private Image newPhoto;
        /// <summary>
        /// Always refers to previousPhoto or newPhoto rather than an image of its own, so Dispose
        /// does not free it separately.
        /// </summary>
        private Image currentPhoto;
        #endregion

        #region Constructors and destructors
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UndoCmd_SetPhoto(ICameraMixForm cmxForm, Image photo)
        {
            fieldOwner = cmxForm;

            // Any exception here is swallowed and leaves the images that were not yet set as null,
            // so Do would then assign null and Dispose skips them.
            try
            {
                previousPhoto = (Image)cmxForm.Photo.Clone();

                if (photo == null)
                {
                    currentPhoto = newPhoto = Ralralin.Pref.Preferences.Generalities.GetDefaultPhoto();
                }
                else
                {
                    currentPhoto = newPhoto = (Image)photo.Clone();
                }
            }
            catch
            {
            }
        }
        #endregion

        #region Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Dispose()
        {
            base.Dispose();
            if (previousPhoto != null)
            {
                previousPhoto.Dispose();
            }

            if (newPhoto != null)
            {
                newPhoto.Dispose();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Do()
        {
            try
            {
                fieldOwner.Photo = currentPhoto;
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Undo()
        {
            // The form receives the stored clone itself, so a second Undo or Redo hands over the
            // same image object again.
            currentPhoto = previousPhoto;
            Do();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Redo()
        {
            currentPhoto = newPhoto;
            Do();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetText()
        {
            return Utilities.GetString("MRfwC2f9nip"); // change photo;
        }
        #endregion
    }
}
