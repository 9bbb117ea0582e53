-- The database of the page Inventory/compare_document_detail.aspx, its user (as in web/Web.config)
-- and the tables with the columns that the page reads.
CREATE DATABASE IF NOT EXISTS inventory CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'inventory'@'localhost' IDENTIFIED BY 'inventory';
CREATE USER IF NOT EXISTS 'inventory'@'127.0.0.1' IDENTIFIED BY 'inventory';
GRANT ALL PRIVILEGES ON inventory.* TO 'inventory'@'localhost', 'inventory'@'127.0.0.1';
USE inventory;

CREATE TABLE IF NOT EXISTS document (
    DocumentID INT NOT NULL,
    ShopID INT NOT NULL,
    ProductLevelID INT,
    DocumentTypeID INT NOT NULL,
    DocumentIDRef INT,
    DocIDRefShopID INT,
    FromInvID INT,
    DocumentMonth INT,
    DocumentYear INT,
    DocumentNumber INT,
    DocumentDate DATE,
    PRIMARY KEY (DocumentID, ShopID)
);

CREATE TABLE IF NOT EXISTS documenttype (
    DocumentTypeID INT NOT NULL,
    ShopID INT NOT NULL,
    LangID INT NOT NULL,
    DocumentTypeName VARCHAR(100),
    DocumentTypeHeader VARCHAR(20),
    PRIMARY KEY (DocumentTypeID, ShopID, LangID)
);

CREATE TABLE IF NOT EXISTS docdetail (
    DocDetailID INT NOT NULL AUTO_INCREMENT,
    DocumentID INT NOT NULL,
    ShopID INT NOT NULL,
    ProductID INT NOT NULL,
    UnitID INT,
    UnitSmallAmount DECIMAL(18,4),
    PRIMARY KEY (DocDetailID)
);

CREATE TABLE IF NOT EXISTS materials (
    MaterialID INT NOT NULL,
    MaterialCode VARCHAR(50),
    MaterialName VARCHAR(200),
    UnitSmallID INT,
    PRIMARY KEY (MaterialID)
);

CREATE TABLE IF NOT EXISTS unitlarge (
    UnitLargeID INT NOT NULL,
    UnitLargeName VARCHAR(50),
    PRIMARY KEY (UnitLargeID)
);

CREATE TABLE IF NOT EXISTS unitratio (
    UnitLargeID INT NOT NULL,
    UnitSmallID INT NOT NULL,
    UnitSmallRatio DECIMAL(18,4),
    PRIMARY KEY (UnitLargeID, UnitSmallID)
);

CREATE TABLE IF NOT EXISTS property (
    MaterialQtyFormat VARCHAR(20)
);
INSERT INTO property (MaterialQtyFormat) SELECT '#,##0.00' FROM DUAL WHERE NOT EXISTS (SELECT * FROM property);
