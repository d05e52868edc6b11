namespace Samurai.Validation.Rules
{
    using System.IO;

    [System.Serializable]
    public class DirectoryPathExistsRule : Rule
    {
        public override void Validate()
        {
            EnsureTarget();

            IsValid = true;

            var directoryPath = PropertyUnderValidation.GetValue<string>();

            // No return here, so the directory check below also runs and its message replaces this
            // one.
            if (string.IsNullOrEmpty(directoryPath))
            {
                IsValid = false;
                InvalidMessage = "No value provided";
            }

            // Directory.Exists returns false for null or empty paths.
            if (!Directory.Exists(directoryPath))
            {
                IsValid = false;
                // Always overwrites InvalidMessage, unlike other rules that keep a custom message.
                InvalidMessage = "Directory not found";
            }
        }
    }
}
