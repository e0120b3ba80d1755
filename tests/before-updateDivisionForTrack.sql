-- The schema and a few rows as they stand before updateDivisionForTrack.
CREATE TABLE DocumentCases (
    Id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
    AgentCode nvarchar(50) NULL,
    BaseCaseIndex nvarchar(100) NULL,
    BriefIndex nvarchar(100) NULL,
    ChargeSubjectCode nvarchar(50) NULL,
    CollectionAgentCode nvarchar(50) NULL,
    DistributionCode nvarchar(50) NULL
);

CREATE TABLE Tracks (
    Id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
    DocumentCaseId int NULL,
    INDEX IX_Tracks_DocumentCaseId (DocumentCaseId),
    CONSTRAINT FK_Tracks_DocumentCases_DocumentCaseId FOREIGN KEY (DocumentCaseId) REFERENCES DocumentCases (Id)
);

CREATE TABLE DepartmentOverrideVisaRightRules (
    Id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
    DivisionId int NULL
);

INSERT INTO DocumentCases (Id, AgentCode, BaseCaseIndex, BriefIndex, ChargeSubjectCode, CollectionAgentCode, DistributionCode)
VALUES (1, 'A1', '01-02', '01', 'C1', 'CA1', 'D1'), (2, NULL, NULL, NULL, NULL, NULL, NULL), (3, NULL, NULL, NULL, NULL, NULL, NULL);

INSERT INTO Tracks (Id, DocumentCaseId) VALUES (1, 1), (2, 2), (3, 1), (4, NULL);

INSERT INTO DepartmentOverrideVisaRightRules (Id, DivisionId) VALUES (1, 7);
