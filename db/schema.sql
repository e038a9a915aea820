-- Database objects that the library calls, for MariaDB (standing in for SQL Server).

CREATE TABLE IF NOT EXISTS SysSetting (
    Name VARCHAR(50) NOT NULL PRIMARY KEY,
    Value VARCHAR(50) NOT NULL
);
INSERT IGNORE INTO SysSetting (Name, Value) VALUES ('SizeCount', '10'), ('SizeQtyType', 'INT');

DELIMITER //

CREATE OR REPLACE PROCEDURE GetSizeCount(OUT SizeCount VARCHAR(4))
BEGIN
    SELECT Value INTO SizeCount FROM SysSetting WHERE Name = 'SizeCount';
END //

-- SizeQtyType is 'INT' or 'DECIMAL'.
CREATE OR REPLACE PROCEDURE GetSizeQtyType(OUT SizeQtyType VARCHAR(20))
BEGIN
    SELECT Value INTO SizeQtyType FROM SysSetting WHERE Name = 'SizeQtyType';
END //

-- The next bill number of TableName.FieldName: PreFix, then the highest sequence number so far
-- plus one, zero-padded to BillIDLen. A non-empty Customer_ID counts only that customer's rows.
CREATE OR REPLACE PROCEDURE pn_GetMaxBillIdByCustomerID(IN PreFix VARCHAR(50), IN TableName VARCHAR(64),
    IN FieldName VARCHAR(64), IN Customer_ID VARCHAR(50), IN BillIDLen SMALLINT, OUT MaxBillID VARCHAR(50))
BEGIN
    SET @prefix = PreFix, @customer = Customer_ID;
    SET @sql = CONCAT('SELECT IFNULL(MAX(CAST(SUBSTRING(`', FieldName, '`, CHAR_LENGTH(?) + 1) AS UNSIGNED)), 0) + 1 INTO @next FROM `',
        TableName, '` WHERE LEFT(`', FieldName, '`, CHAR_LENGTH(?)) = ?', IF(Customer_ID = '', '', ' AND Customer_ID = ?'));
    PREPARE stmt FROM @sql;
    IF Customer_ID = '' THEN
        EXECUTE stmt USING @prefix, @prefix, @prefix;
    ELSE
        EXECUTE stmt USING @prefix, @prefix, @prefix, @customer;
    END IF;
    DEALLOCATE PREPARE stmt;
    SET MaxBillID = CONCAT(PreFix, LPAD(@next, BillIDLen, '0'));
END //

DELIMITER ;
