// THINQGameID is the old name of OBROVIO.Common.OBROVIOGameID (Enums.cs); the files use both
// names, bare, and pass values between them.
global using THINQGameID = OBROVIO.Common.OBROVIOGameID;
global using OBROVIOGameID = OBROVIO.Common.OBROVIOGameID;
