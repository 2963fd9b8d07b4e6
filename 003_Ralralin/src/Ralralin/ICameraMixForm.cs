using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;

using DraleTix;
using Ralralin.DocClasses;
using Ralralin.DocClasses.Markers_Classes;
using Ralralin.Measure;
using Ralralin.Document_Forms.Markers;
using Ralralin.Document_Forms.Pressures;
using Ralralin.Utility_classes;
using Ralralin.Application_Forms.Pref;
using Ralralin.Pref;
using Ralralin.Time_Events;


namespace Ralralin
{
	/// <summary>
	/// Interface à implémenter par une fenêtre ou un panel pour être traited comme étant e formulaire caméramix par les contrôles génériques
	/// </summary>
	public interface ICameraMixForm
	{
		/// <summary>
		/// Déclenche le repositionnement des barres d'outils standard
		/// </summary>
		/// <param name="position">position de l'ensemble des barres d'outils</param>
		void PositionToolStrips(Preferences.ToolStripPosition position);

		/// <summary>
		/// Undo manager associé aux actions réalisée par l'utilisateur
		/// </summary>
		UndoManager UndoMgr
		{
			// The contract is get-only, so callers reach the undo manager through this interface
			// but cannot replace it.
			get;
		}

		/// <summary>
		/// rend le bouton Enregistrer de la barre standard visible/invisible
		/// </summary>
		/// <param name="isChanged">si vrai le boutton Enregistrer devient visible, si faux il devient invisible</param>
		void EnableSaveButton(bool isChanged);

		/// <summary>
		/// modifie l'état de changement du test pour signifier les changements sont sans effet, ou qu'il est nécessaire de
		/// sauvegarder les changements pour qu'ils soient persister.
		/// </summary>
		/// <param name="changed"></param>
		void SetChanged(bool changed);

		/// <summary>
		/// retourne l'image de la photo, celle ci sera affichée dans le form de manière appropriée
		/// </summary>
		Image GetPhoto();
		/// <summary>
		/// Image de la photo associée au test.
		/// </summary>
		Image Photo { get; set; }
		/// <summary>
		/// Indique l'est en mode lecture
		/// </summary>
		bool Playing { get; }
		/// <summary>
		/// Indique si le test est en mode lecture. En mode playing, le controle VideoPanel est reactif et peut afficher des infos complémentaires par rapport au mode pas playing
		/// </summary>
		bool PlayingMode { get; }

		/// <summary>
		/// Démarre l'enregistrement des images
		/// </summary>
		/// <param name="endRecordingCallBack">
		/// Méthode appelé lors de la finalisation de l'enregistrement (une fois que les fichiers avis ont été créés). la durée renvoyée correspond à la durée effective du film enregistré
		/// </param>
		void StartRecording(EndAcqCallBack endRecordingCallBack);
		/// <summary>
		/// Indique si l'enregsitrement du test est en cours
		/// </summary>
		bool RecordingInProgress { get; set; }

		/// <summary>
		/// Configure la fenêtre principale du CMX, en mode playing ou non
		/// </summary>
		/// <param name="playMode">étoe ou non en playingMode</param>
		/// <param name="resizeForm">redimensionne ou pas le form de manière appropriée au mode</param>
		/// <param name="skipAlerts">saute ou pas les messages d'alerte</param>
		bool SetPlayModeAppearence(bool playMode, bool resizeForm, bool skipAlerts);

		/// <summary>
		/// Configure la fenêtre principale du CMX, en mode playing ou non
		/// </summary>
		/// <param name="playMode">étoe ou non en playingMode</param>
		/// <param name="resizeForm">redimensionne ou pas le form de manière appropriée au mode</param>
		void SetPlayModeAppearence(bool playMode, bool resizeForm);

		/// <summary>
		/// Lance la lecture des vidéo en cours
		/// </summary>
		void PlayVideo();

		/// <summary>
		/// Arrete la lecture des vidéo en cours
		/// </summary>
		void PauseVideo();

		/// <summary>
		/// Indique si les sons associés aux vidéo sont coupés ou pas
		/// </summary>
		bool Mute { get; }

		/// <summary>
		/// Démarre lecture partielle des vidéos.
		/// Peut-être stopper avec StopPlaySequences qui interrompt immédiatement PlaySequences.
		/// On peut aussi passer par PausePlaySequences pour suspendre puis recommencer lecture avec BeginPlaySequences.
		/// Lecture est asynchrone, endPlaySequencesCB est appelé à la fin du dernier intervalle soit sur fin brutale soit sur interruption.
		/// </summary>
		/// <param name="begin">tableau de timecode début - nb éléments = durée des séquences</param>
		/// <param name="end">tableau de timecode fin - si end.length == 0 on joue toute la vidéo</param>
		/// <param name="interSequenceTime">intervalle entre les séquences en secondes</param>
		/// <param name="endPlaySequencesCB">méthode appelée à la fin de la lecture pour réinitialiser l'IHM</param>
		/// <returns>renvoi un IAsincResult pour d'eventuelles gestion en asynchrone</returns>
		IAsyncResult BeginPlaySequences(double[] begin, double[] end, float interSequenceTime, AsyncCallback endPlaySequencesCB);

		/// <summary>
		/// Stoppe immédiatement la lecture en cours sans récuperer de IAsyncResult. Pour une interruption où on peut récupérer le contrôle il faut passe par une sauvegarde du timecode avec PausePlaySequences.
		/// </summary>
		void EndPlaySequences();

		/// <summary>
		/// Suspend la lecture partielle en cours Pour la reprendre il suffit de rappeler BeginPlaySequences sans argument.
		/// Appelle endPlaySequencesCB lors de la fermeture.
		/// </summary>
		/// <returns>convention de retour: >0 : la sequence continue, false : on est à la fin la séquence est terminée,
		/// 0: erreur de sauvergarde du timecode quelque part</returns>
		bool PausePlaySequences();

		/// <summary>
		/// Lors de la lecture d'un plage/séquence saute à la prochaine plage/séquence.
		/// Si pas de suivantes ou précédentes, saute à l'autre extremité vidéo.
		/// </summary>
		/// <param name="sens">1 suivant -1 précédent</param>
		void SkipSequence(int sens);

		/// <summary>
		/// Pendant une lecture rapide, double la vitesse de lecture en cours
		/// </summary>
		void IncreaseSpeed();

		/// <summary>
		/// Pendant une lecture rapide, divise au moitié la vitesse de lecture en cours
		/// </summary>
		void DecreaseSpeed();

		/// <summary>
		/// termine une lecture en cours
		/// </summary>
		void NormalSpeed();

		/// <summary>
		/// fait un pas en avant
		/// </summary>
		void Backward();

		/// <summary>
		/// fait un pas en arrière
		/// </summary>
		void Forward();

		/// <summary>
		/// Update the tooltips of time control buttons to show associated shortcuts
		/// </summary>
		void UpdateTimeControlsTooltip();

		/// <summary>
		/// transmet un event onkeypress émi par un control à la fenêtre
		/// </summary>
		/// <param name="e">arguments de l'event</param>
		void DoOnKeyPress(KeyPressEventArgs e);
		/// <summary>
		/// Dossier par défaut où les tests seront enregistrés
		/// </summary>
		string DefaultFolderPath { get; set; }
		/// <summary>
		/// Renvoi un tableau contenant tous les chemins des tests disponibles dans le dossier par défaut
		/// </summary>
		/// <returns>tableau de string</returns>
		string[] GetAllTestPaths();
		/// <summary>
		/// Renvoi un tableau contenant tous les chemins des tests se trouvant dans un dossier en particulier
		/// </summary>
		/// <param name="folder">le dossier par défaut où les tests sont sauvegardés</param>
		/// <returns>tableau de string</returns>
		string[] GetTestPaths(string folder);
		/// <summary>
		/// Renvoi un tableau contenant les noms de tous les dossiers
		/// </summary>
		/// <returns>tableau de string</returns>
		string[] GetRootFoldersPaths();
		/// <summary>
		/// Renvoi un tableau contenant les noms de tous les sous Dossiers
		/// </summary>
		/// <param name="folder">le dossier par défaut où les tests sont sauvegardés</param>
		/// <returns>tableau de string</returns>
		string[] GetFoldersPathsIn(string folder);
		/// <summary>
		/// Renvoi un tableau contenant les noms de tous les sous tests
		/// </summary>
		/// <param name="folder">le dossier par défaut où les tests sont sauvegardés</param>
		/// <returns>tableau de string</returns>
		string[] GetTestsPathsIn(string folder);

		/// <summary>
		/// ouvre un document donné
		/// </summary>
		/// <param name="testFileName">path du document à ouvrir</param>
		/// <param name="skipAlerts">saute ou pas les messages d'alerte</param>
		/// <returns>si l'ouverture du test est réussie</returns>
		bool DoOpenDocument(string testFileName, bool skipAlerts);

		/// <summary>
		/// sauvegarde le document
		/// </summary>
		/// <param name="skipAlerts">saute ou pas les messages d'alerte</param>
		/// <returns>si la sauvegarde du test est réussie</returns>
		bool Save(bool skipAlerts);

		/// <summary>
		/// Sauvegarde le document sous un nom donné
		/// </summary>
		/// <param name="fileName">path où sauvegarder le test</param>
		/// <returns>si la sauvegarde du test est réussie</returns>
		bool DoSaveAs(string fileName);

		/// <summary>
		/// Document ouvert
		/// </summary>
		CDocument CurrentDocument { get; }

		/// <summary>
		/// nom du test
		/// </summary>
		string TestName { get; set; }

		/// <summary>
		/// numéro du test
		/// </summary>
		int TestNumber { get; set; }

		/// <summary>
		/// commentaire associé
		/// </summary>
		string Comment { get; set; }

		/// <summary>
		/// framerate
		/// </summary>
		double FrameRate { get;}

		/// <summary>
		/// temps total de capture
		/// </summary>
		double CaptureDuration {get; set;}

		/// <summary>
		/// Nombre de vidéo utilisé
		/// </summary>
		int NbVideo { get; }

		/// <summary>
		/// Nombre de lecteurs video
		/// </summary>
		int VideoPanelsCount { get; }

		/// <summary>
		/// Envoie une requête pour ouvrir la fenêtre d'event times
		/// </summary>
		void ShowTimeEventsWindow();

		/// <summary>
		/// Obtient l'image courante du reader souhaité
		/// </summary>
		/// <param name="nuVideo">numéro de la vidéo, doit être l'index de la vidéo dans CDocument.videoNames </param>
		Image GetCurrentImage(int nuVideo);

		/// <summary>
		/// Obtient le lecteur vidéo souhaité
		/// </summary>
		/// <param name="nuVideo">numéro de la vidéo, doit être l'index de la vidéo dans CDocument.videoNames</param>
		VideoPlayer GetVideoPlayer(int nuVideo);

		/// <summary>
		/// Met à jour les images assoicées à l'event time pour refléter son état
		/// </summary>
		/// <param name="timeEvent">event time à mettre à jour</param>
		/// <param name="forceUpdate"><c>Vrai</c> si on force la classe à lire à nouveau les frames, <c>false</c> si on gère la mise à jour par des "semaphores"</param>
		void UpdateTEImages(TimeEvent timeEvent, bool forceUpdate = true);
		/// <summary>
		/// Ajoute un event time au timeline à l'endroit du slider
		/// </summary>
		TimeEvent AddTimeEvent();

		/// <summary>
		/// Ajoute un event time en cours d'acquisition au timeline à la fin du timeline
		/// </summary>
		TimeEvent AddTimeEventRT();

		/// <summary>
		/// Renvoi l'instant courant
		/// </summary>
		double GetCurrentTime();

		/// <summary>
		/// Change l'instant courant
		/// </summary>
		/// <param name="time">nouvel instant</param>
		/// <param name="sleepDelay">temps d'attente, pour forcer sleepDelay milisecs d'attente en cas d'instabilité de la lecture video</param>
		void SetCurrentTime(double time, int sleepDelay);

		/// <summary>
		/// Change l'instant courant
		/// </summary>
		/// <param name="time">nouvel instant</param>
		void SetCurrentTime(double time);

		/// <summary>
		/// Réglages d'impression
		/// </summary>
		PageSettings PageSettings { get;}

		/// <summary>
		/// Execute la boite de réglages d'impression
		/// </summary>
		DialogResult DoPageSetup();

		/// <summary>
		/// Affiche un apréçu avant impression
		/// </summary>
		/// <param name="aPrintableContents">Objet IPrintableContents à imprimer</param>
		void DoPreview(object aPrintableContents);

		/// <summary>
		/// Imprime l'objet en sélectionnant l'imprimant
		/// </summary>
		/// <param name="aPrintableContents">Objet IPrintableContents à imprimer</param>
		void DoPrint(object aPrintableContents);

		/// <summary>
		/// Affiche le temps courant
		/// </summary>
		float CurrentTime { get;}

		/// <summary>
		/// Envoi la demande d'affichage de la form de préférence customisée par la UpperApp
		/// </summary>
		/// <param name="prefCategory">Catégorie de préférence à afficher en priorité</param>
		void ShowPreferencesForm(PrefCategories prefCategory);

		/// <summary>
		/// Passe la form de préférence à afficher. il faut utiliser la méthode sur le CameraMixForm sous jacent (pas la form qu'on ferme)
		/// </summary>
		/// <param name="aForm">Form de customPrefs</param>
		void SetPreferencesForm(Form aForm);
		/// <summary>
		/// Passe la form de Captare Options à afficher. Parce que CaptOptions et SetPref sont lancé par deux menus différents se qui fait que la première fois que l'on ouvre SetPref on ne peut pas gérer les deux forms. Il faut utiliser la méthode sur le CameraMixForm sous jacent (pas la form qu'on ferme)
		/// </summary>
		/// <param name="aForm">Form de customclaptool</param>
		void SetCaptOptionsForm(Form aForm);
		/// <summary>
		/// Passe la form de gestion des event times à afficher. Bizare opération. Markers utilise un IForm générique, Ajout de cette méthode dans l'interface pour pouvoir l'appeler en fait il faut le lancer depuis une method mais pour des pb de chargement et de reference l'appeler depuis le CMAInterface n'est pas possible. C'est la soltion la plus propre en gros
		/// </summary>
		/// <param name="aForm">Form de TimeEvents</param>
		void SetTimeEventsWindow(Form aForm);

		/// <summary>
		/// Passe la form de gestion des Measures (catalogue) à afficher. Bizare opération. Markers utilise un IForm générique, Ajout de cette méthode dans l'interface pour pouvoir l'appeler en fait il faut le lancer depuis une method mais pour des pb de chargement et de reference l'appeler depuis le CMAInterface n'est pas possible. C'est la soltion la plus propre en gros
		/// </summary>
		/// <param name="aForm">Form de Gestion des Measures</param>
		void SetMeasuresWindow(Form aForm);

		/// <summary>
		/// Passe la form customisée footscan à afficher. On n'utilise pas du tout la method de l'interface pour la création de la forme
		/// </summary>
		/// <param name="aForm">Form de FootscanForm</param>
		void SetFootscanForm(Form aForm);

		/// <summary>
		/// retourne la form pedigraphe customisée pour la manipuler Ajout de cette methode pour pouvoir activer le process de pedigraphe initialisé dans CaMixinter depuis QuatAries App
		/// </summary>
		FootscanForm GetFootscanForm();

		/// <summary>
		/// Cf méthode identique dans TEsWindow .Il faut la dérouler après un changement de framerate
		/// </summary>
		void ReRunVideoPanels();

		/// <summary>
		/// Cf méthode identique dans TEsWindow .Il faut la dérouler après un changement de framerate
		/// </summary>
		void ReInitMovies();

		/// <summary>
		/// Handle de la fenêtre
		/// </summary>
		IntPtr Handle { get; }
	}
}
