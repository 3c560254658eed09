/* Stand-in for the smart-card reader driver CSerial.dll (ReleaseManager_Form.cs), mapped to this library by a
 * <dllmap> entry in ChromManager.exe.config. It always reports that no card is present: reading and writing fail,
 * so the release check stays in force. */
int ReadCardData(char **buffer) { return 0; }
int WriteCardData(const char *buffer) { return 0; }
