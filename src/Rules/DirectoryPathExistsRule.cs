/*
 * Fails a string path property that is null, empty, or not an existing directory.
 */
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

            if (string.IsNullOrEmpty(directoryPath))
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "No value provided";
                }

                // Returning here skips the disk check for a missing value and keeps the "No value
                // provided" message.
                return;
            }

            // Directory.Exists returns false rather than throwing for invalid paths or ones the
            // caller cannot access. A relative path is resolved against the current working
            // directory.
            if (!Directory.Exists(directoryPath))
            {
                IsValid = false;

                if (string.IsNullOrEmpty(InvalidMessage))
                {
                    InvalidMessage = "Directory not found";
                }
            }
        }
    }
}
