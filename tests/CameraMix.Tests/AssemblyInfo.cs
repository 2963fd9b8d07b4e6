using Xunit;

// The program's forms and settings are process-wide (Mono's file dialogs, Preferences.UserFolderPath): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
