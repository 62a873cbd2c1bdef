<%@ Page Language="C#" AutoEventWireup="false" Inherits="Portal.Admin.Maintain.DeleteMigrate" %>
