-- The host's own tables that the plug-in reads and writes: a part of LabTech's database.
CREATE TABLE IF NOT EXISTS computers (
    ComputerID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ClientID INT NOT NULL,
    LocationID INT NOT NULL,
    Name VARCHAR(64),
    MAC VARCHAR(32)
);

CREATE TABLE IF NOT EXISTS alerttemplate (
    AlertActionID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(100),
    Comment TEXT,
    GUID VARCHAR(36)
);

CREATE TABLE IF NOT EXISTS alerttemplates (
    AlertActionID INT NOT NULL,
    AlertAction INT NOT NULL,
    GUID VARCHAR(36)
);

CREATE TABLE IF NOT EXISTS agents (
    AgentID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(100), LocationID INT, ClientID INT, ComputerID INT, DriveID VARCHAR(50), CheckAction INT, AlertAction INT,
    AlertMessage TEXT, ContactID INT, `interval` INT, `Where` TEXT, What TEXT, DataOut TEXT, Comparor INT, DataIn TEXT,
    LastScan DATETIME, LastFailed DATETIME, FailCount INT, IDField VARCHAR(100), AlertStyle INT, Changed INT,
    Last_Date DATETIME, Last_User VARCHAR(50), ReportCategory INT, TicketCategory INT, Flags INT, GUID VARCHAR(36),
    AgentDefaultGUID VARCHAR(36), WarningCount INT, DeviceID INT
);
