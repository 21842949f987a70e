-- Stand-in store database: the host's tables that the add-in and the POS stand-in use, in T-SQL.
CREATE TABLE [dbo].[Exchange] (
  [ID] int IDENTITY(1,1) NOT NULL,
  [DateCreated] datetime NOT NULL,
  [Data] ntext NULL,
  [Comment] nvarchar(50) NULL,
  [Status] int NOT NULL DEFAULT 0
);
CREATE TABLE [dbo].[Customer] (
  [ID] int IDENTITY(1,1) NOT NULL,
  [AccountNumber] nvarchar(20) NOT NULL,
  [Title] nvarchar(20) NULL,
  [FirstName] nvarchar(30) NULL,
  [LastName] nvarchar(50) NULL,
  [Company] nvarchar(50) NULL,
  [Address] nvarchar(50) NULL,
  [Address2] nvarchar(50) NULL,
  [City] nvarchar(50) NULL,
  [State] nvarchar(20) NULL,
  [Zip] nvarchar(15) NULL,
  [Country] nvarchar(20) NULL,
  [PhoneNumber] nvarchar(30) NULL,
  [FaxNumber] nvarchar(30) NULL,
  [EmailAddress] nvarchar(255) NULL,
  [TaxExempt] bit NOT NULL DEFAULT 0,
  [CustomText1] nvarchar(30) NULL,
  [CustomText2] nvarchar(30) NULL,
  [CustomText3] nvarchar(30) NULL,
  [CustomText4] nvarchar(30) NULL,
  [CustomText5] nvarchar(30) NULL,
  [Active] bit NOT NULL DEFAULT 1,
  [PrimaryShipToID] int NOT NULL DEFAULT 0
);
CREATE TABLE [dbo].[ShipTo] (
  [ID] int IDENTITY(1,1) NOT NULL,
  [CustomerID] int NOT NULL,
  [Name] nvarchar(50) NULL,
  [Company] nvarchar(50) NULL,
  [Address] nvarchar(50) NULL,
  [Address2] nvarchar(50) NULL,
  [City] nvarchar(50) NULL,
  [State] nvarchar(20) NULL,
  [Country] nvarchar(20) NULL,
  [Zip] nvarchar(15) NULL,
  [PhoneNumber] nvarchar(30) NULL,
  [FaxNumber] nvarchar(30) NULL,
  [EmailAddress] nvarchar(255) NULL
);
CREATE TABLE [dbo].[Transaction] (
  [ID] int IDENTITY(1,1) NOT NULL,
  [ReceiptNumber] int NOT NULL,
  [CustomerID] int NOT NULL DEFAULT 0
);
CREATE TABLE [dbo].[Item] (
  [ID] int IDENTITY(1,1) NOT NULL,
  [ItemLookupCode] nvarchar(25) NOT NULL,
  [Description] nvarchar(30) NULL,
  [Price] money NOT NULL DEFAULT 0
);
CREATE TABLE [dbo].[nitroasl_mailertemplates] (
  [templateid] int IDENTITY(1,1) NOT NULL,
  [templatefile] nvarchar(255) NOT NULL
);
CREATE TABLE [dbo].[nitroasl_mailer] (
  [mailid] int IDENTITY(1,1) NOT NULL,
  [mailto] nvarchar(255) NULL,
  [mailweborder] int NULL,
  [mailtemplate] nvarchar(255) NULL,
  [mailcreated] datetime NULL,
  [mailvariables] ntext NULL,
  [maillasthandler] int NULL,
  [maillaststatus] int NULL,
  [mailretries] int NULL
);
INSERT INTO nitroasl_mailertemplates (templatefile) VALUES (N'processed.xml');
INSERT INTO nitroasl_mailertemplates (templatefile) VALUES (N'cancelled.xml');
